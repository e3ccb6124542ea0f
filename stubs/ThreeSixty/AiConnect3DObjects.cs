// Part of the 360 cloud stand-in (see ThreeSixtyStandIn.cs): AI Connect's 3D object route. The
// service that makes a model from pictures is not here; the stand-in makes the plainest model of
// the first picture sent: a flat square faced with that picture (glTF 2.0, binary), stored as an
// upload whose address is the answer's one output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Zaldaren.Stubs.ThreeSixty
{
    public sealed partial class ThreeSixtyStandIn
    {
        private const string ThreeDObjectsPath = "/images/3d-objects";

        /// <summary>The 3D object route; null when the path is not it.</summary>
        private Result RouteAiConnect3DObjects(HttpListenerRequest request, string path, byte[] body)
        {
            if (request.HttpMethod != "POST" || !path.EndsWith(ThreeDObjectsPath, StringComparison.Ordinal))
            {
                return null;
            }

            var images = Json.ReadObject(Encoding.UTF8.GetString(body)).TryGetValue("images", out var value) && value is System.Collections.IEnumerable list
                ? list.OfType<string>().ToList()
                : new List<string>();
            if (images.Count == 0)
            {
                return Result.FromJson(422, new Dictionary<string, object> { ["error"] = "no_images" });
            }

            var key = Store("model.glb", FacedSquare(Convert.FromBase64String(images[0])), "ai-connect/3d-objects");
            return Result.FromJson(200, new Dictionary<string, object> { ["outputs"] = new[] { UploadUri(key).ToString() } });
        }

        /// <summary>A binary glTF of one square, the picture its texture.</summary>
        private static byte[] FacedSquare(byte[] picture)
        {
            var binary = new MemoryStream();
            var writer = new BinaryWriter(binary);
            foreach (var value in new float[] { -0.5f, -0.5f, 0, 0.5f, -0.5f, 0, 0.5f, 0.5f, 0, -0.5f, 0.5f, 0 })
            {
                writer.Write(value);
            }

            foreach (var value in new float[] { 0, 1, 1, 1, 1, 0, 0, 0 })
            {
                writer.Write(value);
            }

            foreach (var index in new ushort[] { 0, 1, 2, 0, 2, 3, 0, 0 })
            {
                writer.Write(index);
            }

            writer.Write(picture);
            while (binary.Length % 4 != 0)
            {
                writer.Write((byte)0);
            }

            var isJpeg = picture.Length > 1 && picture[0] == 0xFF && picture[1] == 0xD8;
            var json = Json.Write(new Dictionary<string, object>
            {
                ["asset"] = new Dictionary<string, object> { ["version"] = "2.0" },
                ["scene"] = 0,
                ["scenes"] = new[] { new Dictionary<string, object> { ["nodes"] = new[] { 0 } } },
                ["nodes"] = new[] { new Dictionary<string, object> { ["mesh"] = 0 } },
                ["meshes"] = new[] { new Dictionary<string, object> { ["primitives"] = new[] { new Dictionary<string, object>
                {
                    ["attributes"] = new Dictionary<string, object> { ["POSITION"] = 0, ["TEXCOORD_0"] = 1 },
                    ["indices"] = 2,
                    ["material"] = 0
                } } } },
                ["materials"] = new[] { new Dictionary<string, object> { ["doubleSided"] = true, ["pbrMetallicRoughness"] = new Dictionary<string, object> { ["baseColorTexture"] = new Dictionary<string, object> { ["index"] = 0 } } } },
                ["textures"] = new[] { new Dictionary<string, object> { ["source"] = 0 } },
                ["images"] = new[] { new Dictionary<string, object> { ["bufferView"] = 3, ["mimeType"] = isJpeg ? "image/jpeg" : "image/png" } },
                ["accessors"] = new[]
                {
                    new Dictionary<string, object> { ["bufferView"] = 0, ["componentType"] = 5126, ["count"] = 4, ["type"] = "VEC3", ["min"] = new[] { -0.5, -0.5, 0 }, ["max"] = new[] { 0.5, 0.5, 0 } },
                    new Dictionary<string, object> { ["bufferView"] = 1, ["componentType"] = 5126, ["count"] = 4, ["type"] = "VEC2" },
                    new Dictionary<string, object> { ["bufferView"] = 2, ["componentType"] = 5123, ["count"] = 6, ["type"] = "SCALAR" }
                },
                ["bufferViews"] = new[]
                {
                    new Dictionary<string, object> { ["buffer"] = 0, ["byteOffset"] = 0, ["byteLength"] = 48 },
                    new Dictionary<string, object> { ["buffer"] = 0, ["byteOffset"] = 48, ["byteLength"] = 32 },
                    new Dictionary<string, object> { ["buffer"] = 0, ["byteOffset"] = 80, ["byteLength"] = 12 },
                    new Dictionary<string, object> { ["buffer"] = 0, ["byteOffset"] = 96, ["byteLength"] = picture.Length }
                },
                ["buffers"] = new[] { new Dictionary<string, object> { ["byteLength"] = (int)binary.Length } }
            });
            var jsonBytes = Encoding.UTF8.GetBytes(json + new string(' ', (4 - Encoding.UTF8.GetByteCount(json) % 4) % 4));

            var glb = new MemoryStream();
            var glbWriter = new BinaryWriter(glb);
            glbWriter.Write(0x46546C67u);
            glbWriter.Write(2u);
            glbWriter.Write((uint)(12 + 8 + jsonBytes.Length + 8 + binary.Length));
            glbWriter.Write((uint)jsonBytes.Length);
            glbWriter.Write(0x4E4F534Au);
            glbWriter.Write(jsonBytes);
            glbWriter.Write((uint)binary.Length);
            glbWriter.Write(0x004E4942u);
            glbWriter.Write(binary.ToArray());
            return glb.ToArray();
        }
    }
}
