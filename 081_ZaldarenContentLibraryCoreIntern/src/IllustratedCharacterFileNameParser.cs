/*
 * Turns an extension-less file name into the metadata of an illustrated character part. It decides
 * whether the name is a head or a body and finds the pose and perspective for a body, or the
 * expression, perspective and stance for a head. The name is split into lowercase tokens on
 * underscores. Part type, pose and expression are matched as whole tokens, while perspective is
 * found by plain substring search. ParseBody and ParseHeadCore call ParseType first, so a name
 * with both part tokens or neither is rejected before anything else. Stance comes from the one
 * integer token compared with fixed id ranges, and each rejection throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class IllustratedCharacterFileNameParser : IIllustratedCharacterFileNameParser
    {
        private const string HeadPartName = "head";
        private const string BodyPartName = "body";
        private const string FrontPerspectiveName = "front";
        private const string RealisticLeftPerspectiveName = "left";
        private const string RealisticRightPerspectiveName = "right";
        private const string SimpleLeftPerspectiveName = "side";
        private const char Separator = '_';
        private const char ExtensionPrefix = '.';

        /// <summary>
        /// Ids 37 to 48 inclusive mean sitting and 49 upward mean wheelchair. Every other id,
        /// including 0 and negatives, leaves the stance at Standing.
        /// </summary>
        private const int MinimumSittingFileId = 37;
        private const int MaximumSittingFileId = 48;
        private const int MinimumWheelchairFileId = 49;

        public IllustratedCharacterPartType ParseType(string fileName)
        {
            // Any '.' anywhere in the name is rejected, so callers must strip the extension first.
            if (ContainsFileExtension(fileName))
            {
                throw new ArgumentException(nameof(fileName));
            }

            // This is an exact token match after lowercasing: "Head_front_7" contains head, but
            // "forehead_front_7" does not.
            var containsHeadToken = HasAllTokens(fileName, new[] { HeadPartName });
            var containsBodyToken = HasAllTokens(fileName, new[] { BodyPartName });

            // A name holding both tokens is ambiguous and throws rather than picking one.
            if (containsHeadToken && containsBodyToken)
            {
                throw new ArgumentException(nameof(fileName));
            }
            
            if (containsHeadToken)
            {
                return IllustratedCharacterPartType.Head;
            }

            if (containsBodyToken)
            {
                return IllustratedCharacterPartType.Body;
            }

            throw new ArgumentException(nameof(fileName));
        }

        public Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective> ParseBody(string fileName)
        {
            if (ContainsFileExtension(fileName))
            {
                throw new ArgumentException(nameof(fileName));
            }

            // ParseType throws when neither token is present, so only names with the body token
            // get past this point.
            if (ParseType(fileName) == IllustratedCharacterPartType.Head)
            {
                throw new ArgumentException(nameof(fileName));
            }

            var perspective = ParsePerspective(fileName);
            var poses = GetPosesFromFileName(fileName);

            // No matching pose throws, and so does a tie between poses in the winning group;
            // exactly one pose is required.
            if (!poses.Any() || poses.Count > 1)
            {
                throw new ArgumentException(nameof(fileName));
            }

            return new Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective>(poses.First(), perspective);
        }

        public Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance> ParseHead(string fileName)
        {
            // ParseHeadCore validates the name and yields expression and perspective before the id
            // is read, so a name with no number fails only after those checks pass.
            var result = ParseHeadCore(fileName);
            var fileId = ParseFileId(fileName);

            IllustratedCharacterStance stance = IllustratedCharacterStance.Standing;
            // The ranges do not overlap, so at most one branch changes the stance: id 40 gives
            // Sitting, 49 gives Wheelchair and 12 stays Standing.
            if (IsSitting(fileId))
            {
                stance = IllustratedCharacterStance.Sitting;
            }

            if (IsWheelchair(fileId))
            {
                stance = IllustratedCharacterStance.Wheelchair;
            }

            return new Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance>(result.Item1, result.Item2, stance);
        }

        private static int ParseFileId(string fileName)
        {
            // Exactly one integer token is expected. None yields null and the ArgumentException
            // below, while two make SingleOrDefault throw InvalidOperationException. With
            // NumberStyles.Integer, signed tokens such as "-3" also count.
            var fileToken = Tokenize(fileName)
                .SingleOrDefault(token => int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out var _));

            if (fileToken == null)
            {
                throw new ArgumentException(nameof(fileName));
            }

            return int.Parse(fileToken, CultureInfo.InvariantCulture);
        }

        private Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective> ParseHeadCore(string fileName)
        {
            if (ContainsFileExtension(fileName))
            {
                throw new ArgumentException(nameof(fileName));
            }

            // This mirrors ParseBody's check, so only names carrying the head token reach the
            // expression search.
            if (ParseType(fileName) == IllustratedCharacterPartType.Body)
            {
                throw new ArgumentException(nameof(fileName));
            }

            var perspective = ParsePerspective(fileName);
            var expressions = GetExpressionsFromFileName(fileName);

            if (!expressions.Any() || expressions.Count > 1)
            {
                throw new ArgumentException(nameof(fileName));
            }

            return new Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective>(expressions.First(), perspective);
        }

        /// <summary>
        /// Keeps each pose that has at least one file-name component whose tokens are all in the
        /// name. The matches are grouped by how many components each pose defines, and only the
        /// group with the largest count is returned. For example, if pose A with two components and
        /// pose B with one both match, only A is returned; if both define two, both come back and
        /// ParseBody rejects the name. The result is empty when nothing matches.
        /// </summary>
        private static List<IllustratedCharacterPose> GetPosesFromFileName(string fileName)
        {
            return Enum.GetValues(typeof(IllustratedCharacterPose))
                .Cast<IllustratedCharacterPose>()
                .Where(pose => pose.GetFileNameComponents().Any(component => HasAllTokens(fileName, component)))
                .GroupBy(pose => pose.GetFileNameComponents().Count())
                .OrderByDescending(group => group.Key)
                .FirstOrDefault()
                ?.ToList() ?? new List<IllustratedCharacterPose>();
        }

        /// <summary>
        /// Uses the same match, group and keep-largest selection as GetPosesFromFileName, applied
        /// to expressions.
        /// </summary>
        private static List<IllustratedCharacterExpression> GetExpressionsFromFileName(string fileName)
        {
            return Enum.GetValues(typeof(IllustratedCharacterExpression))
                .Cast<IllustratedCharacterExpression>()
                .Where(expression => expression.GetFileNameComponents().Any(component => HasAllTokens(fileName, component)))
                .GroupBy(expression => expression.GetFileNameComponents().Count())
                .OrderByDescending(group => group.Key)
                .FirstOrDefault()
                ?.ToList() ?? new List<IllustratedCharacterExpression>();
        }

        private static IllustratedCharacterPerspective ParsePerspective(string fileName)
        {
            // This is a case-sensitive substring search on the raw name, not a token match, so
            // "front" inside a longer word also counts.
            var tokens = new List<string> {
                    FrontPerspectiveName,
                    RealisticLeftPerspectiveName,
                    RealisticRightPerspectiveName,
                    SimpleLeftPerspectiveName
                }
                .Where(fileName.Contains)
                .ToList();

            // Several hits are allowed only if one of them is "side". For example, "left" with
            // "right" throws, while "side" with "front" passes.
            if (!tokens.Any() || (tokens.Count > 1 && !tokens.Any(perspective => perspective.Equals(SimpleLeftPerspectiveName, StringComparison.Ordinal))))
            {
                throw new ArgumentException(nameof(fileName));
            }

            if (tokens.Count > 1)
            {
                // Drops "side" and keeps the first remaining hit in list order (front, left,
                // right), so "side" plus "front" gives Front.
                tokens = new List<string> { tokens.First(perspective => !perspective.Equals(SimpleLeftPerspectiveName, StringComparison.Ordinal)) };
            }

            if (tokens.First().Equals(FrontPerspectiveName, StringComparison.Ordinal))
            {
                return IllustratedCharacterPerspective.Front;
            }

            if (tokens.First().Equals(RealisticLeftPerspectiveName, StringComparison.Ordinal))
            {
                return IllustratedCharacterPerspective.Left;
            }

            if (tokens.First().Equals(RealisticRightPerspectiveName, StringComparison.Ordinal))
            {
                return IllustratedCharacterPerspective.Right;
            }

            // "side" alone maps to Left, the same as "left".
            if (tokens.First().Equals(SimpleLeftPerspectiveName, StringComparison.Ordinal))
            {
                return IllustratedCharacterPerspective.Left;
            }

            throw new ArgumentException(nameof(fileName));
        }

        private static bool IsSitting(int fileId)
        {
            return fileId >= MinimumSittingFileId && fileId <= MaximumSittingFileId;
        }

        private static bool IsWheelchair(int fileId)
        {
            return fileId >= MinimumWheelchairFileId;
        }

        private static string[] Tokenize(string fileName)
        {
            // Lowercasing makes token checks case-insensitive, unlike the substring search in
            // ParsePerspective.
            return fileName.ToLowerInvariant().Split(Separator);
        }

        private static bool HasAllTokens(string fileName, IEnumerable<string> tokens)
        {
            // Except is a set difference, so repeated tokens are ignored and an empty token list
            // always returns true.
            return !tokens.Except(Tokenize(fileName)).Any();
        }

        private static bool ContainsFileExtension(string fileName)
        {
            return fileName.Contains(ExtensionPrefix);
        }
    }
}
