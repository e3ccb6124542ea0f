/*
 * In-memory records for an ActionScript bytecode structure, each reading and writing its own
 * fields through BitStreamReader and BitStreamWriter, with most integers going through
 * ASReader.ReadU30 and ASWriter.WriteU30. Most uint fields are stored and emitted as they are, and
 * nothing here checks or resolves them. Several records carry optional sections whose presence
 * depends on a flag or kind byte that comes earlier in the stream, so Write must emit the same
 * flags that Read relies on. Multiname and TraitsInfo entries are read through static factories
 * that read the kind byte first and then construct the matching subclass. The builder classes link
 * back through Parent properties to an ActionScriptBuilder whose Data holds Constants, Methods and
 * MethodBodies, so callers can add parameters, method bodies and bytecode.
 */
using System;
using System.Collections.ObjectModel;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.ActionScript
{
    /// <summary>
    /// Instance record: name, super name, flags byte, optional protected namespace, interface list,
    /// IInit and traits. Read appends to the existing collections, so it expects a fresh instance.
    /// </summary>
    public sealed class InstanceInfo : IBitStreamWriteable, IBitStreamReadable
    {
        private Collection<uint> _interfaces = new Collection<uint>();
        private Collection<TraitsInfo> _traits = new Collection<TraitsInfo>();

        public uint Name { get; set; }
        public uint SuperName { get; set; }
        public InstanceInfoFlags Flags { get; set; }
        /// <summary>
        /// Serialized only when Flags contains ClassProtectedNs. Without that flag, Write skips
        /// this value and Read leaves it unchanged.
        /// </summary>
        public uint ProtectedNs { get; set; }

        public Collection<uint> Interfaces
        {
            get { return _interfaces; }
        }

        public uint IInit { get; set; }

        public Collection<TraitsInfo> Traits
        {
            get { return _traits; }
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Name);
            ASWriter.WriteU30(writer, SuperName);
            // Flags goes out as a single byte, and every defined InstanceInfoFlags bit fits in the
            // low four bits.
            writer.Write((byte)Flags);

            // Read tests the same bit, so a ProtectedNs set without ClassProtectedNs is silently
            // left out of the output.
            if ((Flags & InstanceInfoFlags.ClassProtectedNs) != 0)
            {
                ASWriter.WriteU30(writer, ProtectedNs);
            }

            // The count comes before the entries so Read knows how many U30 values to consume.
            ASWriter.WriteU30(writer, (uint)_interfaces.Count);
            foreach (uint interface_ in _interfaces)
            {
                ASWriter.WriteU30(writer, interface_);
            }

            ASWriter.WriteU30(writer, IInit);
            ASWriter.WriteU30(writer, (uint)_traits.Count);
            foreach (TraitsInfo traits in _traits)
            {
                writer.Write(traits);
            }
        }

        public void Read(BitStreamReader reader)
        {
            Name = ASReader.ReadU30(reader);
            SuperName = ASReader.ReadU30(reader);
            // The byte is cast straight to the enum, so undefined bits are kept and not rejected.
            Flags = (InstanceInfoFlags)reader.ReadByte();

            if ((Flags & InstanceInfoFlags.ClassProtectedNs) != 0)
            {
                ProtectedNs = ASReader.ReadU30(reader);
            }

            uint interfaceCount = ASReader.ReadU30(reader);
            for (int i = 0; i < interfaceCount; i++)
            {
                _interfaces.Add(ASReader.ReadU30(reader));
            }

            IInit = ASReader.ReadU30(reader);

            uint traitsCount = ASReader.ReadU30(reader);
            for (int i = 0; i < traitsCount; i++)
            {
                // Traits are read through TraitsInfo.ReadFrom because the subclass to construct is
                // known only after the kind byte is read.
                _traits.Add(ActionScript.TraitsInfo.ReadFrom(reader));
            }
        }

        #endregion
    }

    /// <summary>
    /// Pair of U30 numbers forming one metadata item, always written and read with Key before
    /// Value.
    /// </summary>
    public sealed class ItemInfo : IBitStreamWriteable, IBitStreamReadable
    {
        public uint Key
        {
            get;
            set;
        }

        public uint Value
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Key);
            ASWriter.WriteU30(writer, Value);
        }

        public void Read(BitStreamReader reader)
        {
            Key = ASReader.ReadU30(reader);
            Value = ASReader.ReadU30(reader);
        }


        #endregion

    }

    /// <summary>
    /// Metadata entry: a name number followed by a counted list of ItemInfo pairs.
    /// </summary>
    public sealed class MetadataInfo : IBitStreamWriteable, IBitStreamReadable
    {
        private Collection<ItemInfo> _items = new Collection<ItemInfo>();

        public uint Name
        {
            get;
            set;
        }

        public Collection<ItemInfo> Items
        {
            get { return _items; }
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Name);
            ASWriter.WriteU30(writer, (uint)_items.Count);
            foreach (ItemInfo item in _items)
            {
                writer.Write(item);
            }
        }

        /// <summary>
        /// Items are appended, so reading into an instance that already has items keeps the old
        /// ones ahead of the new.
        /// </summary>
        public void Read(BitStreamReader reader)
        {
            Name = ASReader.ReadU30(reader);

            uint itemCount = ASReader.ReadU30(reader);

            for (uint i = 0; i < itemCount; i++)
            {
                ItemInfo item = new ItemInfo();
                item.Read(reader);
                _items.Add(item);
            }
        }

        #endregion

    }

    /// <summary>
    /// Pairs a MethodBodyInfo with the MethodBuilder that created it. WriteBody captures bytecode
    /// from a callback and stores it in the body.
    /// </summary>
    public sealed class MethodBodyBuilder
    {

        public MethodBodyBuilder(MethodBuilder parent, MethodBodyInfo method)
        {
            Parent = parent;
            MethodBodyInfo = method;
        }

        public MethodBuilder Parent { get; }
        public MethodBodyInfo MethodBodyInfo { get; }

        /// <summary>
        /// Each call opens a fresh stream and replaces Code outright, so bytecode from an earlier
        /// call is discarded, not appended. If the callback throws, the assignment is never reached
        /// and Code keeps its previous value.
        /// </summary>
        public void WriteBody(Action<MethodBodyWriter> writerAction)
        {
            using (var stream = new Zaldaren.IO.NativeMemoryStream())
            {
                // The writer gets this builder as Parent so that QName can reach Data.Constants
                // through Parent.Parent.Parent.
                var writer = new MethodBodyWriter(this, stream);
                writerAction(writer);
                MethodBodyInfo.Code = stream.ToArray();
            }
        }
    }

    /// <summary>
    /// Method body record. Its fixed order is method number, stack, local and scope limits,
    /// length-prefixed bytecode, exception handlers, then traits.
    /// </summary>
    public sealed class MethodBodyInfo : IBitStreamWriteable, IBitStreamReadable
    {
        private Collection<ExceptionInfo> _exceptions = new Collection<ExceptionInfo>();
        private Collection<TraitsInfo> _traits = new Collection<TraitsInfo>();

        public uint Method { get; set; }
        public uint MaxStack { get; set; }
        public uint LocalCount { get; set; }
        public uint InitScopeDepth { get; set; }
        public uint MaxScopeDepth { get; set; }
        /// <summary>
        /// Set by Read or by MethodBodyBuilder.WriteBody. Write reads Code.Length, so it must be
        /// non-null before serializing.
        /// </summary>
        public byte[] Code { get; set; }

        public Collection<ExceptionInfo> Exceptions
        {
            get { return _exceptions; }
        }

        public Collection<TraitsInfo> Traits
        {
            get { return _traits; }
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Method);
            ASWriter.WriteU30(writer, MaxStack);
            ASWriter.WriteU30(writer, LocalCount);
            ASWriter.WriteU30(writer, InitScopeDepth);
            ASWriter.WriteU30(writer, MaxScopeDepth);
            // The length goes out as a U30 ahead of the bytes, which matches the codeLength that
            // Read consumes.
            ASWriter.WriteU30(writer, (uint)Code.Length);

            foreach (Byte value in Code)
            {
                writer.Write(value);
            }

            // Exceptions and _exceptions are the same collection, so the count and the loop agree.
            ASWriter.WriteU30(writer, (uint)Exceptions.Count);
            foreach (ExceptionInfo exception in _exceptions)
            {
                writer.Write(exception);
            }

            ASWriter.WriteU30(writer, (uint)Traits.Count);
            foreach (TraitsInfo traits in _traits)
            {
                writer.Write(traits);
            }
        }

        public void Read(BitStreamReader reader)
        {
            Method = ASReader.ReadU30(reader);
            MaxStack = ASReader.ReadU30(reader);
            LocalCount = ASReader.ReadU30(reader);
            InitScopeDepth = ASReader.ReadU30(reader);
            MaxScopeDepth = ASReader.ReadU30(reader);

            uint codeLength = ASReader.ReadU30(reader);
            // The U30 length is cast to int before ReadCode decides between reading in one piece
            // or in chunks.
            Code = ReadCode(reader, (int)codeLength);

            // Each handler is parsed by its own ExceptionInfo.Read and appended in stream order.
            uint exceptionCount = ASReader.ReadU30(reader);
            for (uint i = 0; i < exceptionCount; i++)
            {
                ExceptionInfo exception = new ExceptionInfo();
                exception.Read(reader);
                _exceptions.Add(exception);
            }

            uint traitCount = ASReader.ReadU30(reader);
            for (uint i = 0; i < traitCount; i++)
            {
                _traits.Add(ActionScript.TraitsInfo.ReadFrom(reader));
            }
        }

        #endregion

        /// <summary>
        /// Returns exactly length bytes. Lengths up to ChunkSize go into one array of that size.
        /// Longer ones are read in 81920-byte pieces into a MemoryStream and copied out at the end.
        /// Example: length 200000 reads 81920, 81920, then 36160 bytes. Length 0 gives an empty
        /// array.
        /// </summary>
        private static byte[] ReadCode(BitStreamReader reader, int length)
        {
            const int ChunkSize = 81920;
            if (length <= ChunkSize)
            {
                Byte[] code = new byte[length];
                reader.ReadBytes(code, 0, length);
                return code;
            }

            using (var buffer = new System.IO.MemoryStream())
            {
                Byte[] chunk = new byte[ChunkSize];
                int remaining = length;
                while (remaining > 0)
                {
                    // Math.Min shortens only the final read, so the loop never asks for more than
                    // remaining bytes.
                    int count = Math.Min(remaining, ChunkSize);
                    reader.ReadBytes(chunk, 0, count);
                    buffer.Write(chunk, 0, count);
                    remaining -= count;
                }
                return buffer.ToArray();
            }
        }

    }

    /// <summary>
    /// Writes opcode bytes and U30 operands into the stream supplied by
    /// MethodBodyBuilder.WriteBody, and registers qualified names in the constant pool reached
    /// through its builder chain.
    /// </summary>
    public sealed class MethodBodyWriter
    {
        /// <summary>
        /// Created and disposed by MethodBodyBuilder.WriteBody, so this writer is only usable
        /// inside that callback.
        /// </summary>
        private System.IO.Stream _stream;

        public MethodBodyWriter(MethodBodyBuilder parent, System.IO.Stream stream)
        {
            _stream = stream;
            Parent = parent;
        }
        public MethodBodyBuilder Parent { get; private set; }

        /// <summary>
        /// Emits the opcode alone, as one byte. A call such as Do(code) with no arguments binds to
        /// this overload, not the params form.
        /// </summary>
        public void Do(OpCode code)
        {
            _stream.WriteByte((byte)code);
        }
        /// <summary>
        /// Writes the opcode byte, then each argument as a U30 in the given order. Example:
        /// Do(code, 3, 200) writes the opcode byte followed by the U30 encodings of 3 and 200. The
        /// operands go through a BitStreamWriter wrapped around the same stream.
        /// </summary>
        public void Do(OpCode code, params uint[] args)
        {
            _stream.WriteByte((byte)code);
            var writer = new BitStreamWriter(_stream);
            foreach (var item in args)
            {
                ASWriter.WriteU30(writer, item);
            }
        }

        /// <summary>
        /// Passes ns to Constants.SetString and uses the uint it returns as the name of a
        /// PackageNamespace NamespaceInfo. It then returns whatever Constants.SetQName gives for
        /// name in that namespace. Parent.Parent.Parent walks from MethodBodyBuilder to
        /// MethodBuilder to ActionScriptBuilder to reach Data.
        /// </summary>
        public uint QName(string ns, string name)
        {
            return Parent.Parent.Parent.Data.Constants.SetQName(
                new NamespaceInfo
                {
                    Name = Parent.Parent.Parent.Data.Constants.SetString(ns),
                    NamespaceKind = NamespaceKind.PackageNamespace
                },
                name
                );
        }

    }

    /// <summary>
    /// Wraps a MethodInfo so parameters and bodies can be added to it through its
    /// ActionScriptBuilder.
    /// </summary>
    public sealed class MethodBuilder
    {

        public MethodBuilder(ActionScriptBuilder parent, MethodInfo method)
        {
            Parent = parent;
            MethodInfo = method;
        }

        public void AddParameter(string name)
        {
            // Uses 0 as the parameter type.
            AddParameter(name, 0);
        }

        /// <summary>
        /// Appends the name's string number and the type together, so ParameterNames and
        /// ParameterTypes stay the same length. MethodInfo.Write emits the names only under
        /// HasParamNames, and this method does not set that flag.
        /// </summary>
        public void AddParameter(string name, uint type)
        {
            MethodInfo.ParameterNames.Add(Parent.Data.Constants.SetString(name));
            MethodInfo.ParameterTypes.Add(type);
        }

        public ActionScriptBuilder Parent { get; private set; }
        public MethodInfo MethodInfo { get; private set; }

        /// <summary>
        /// Registers a new MethodBodyInfo whose Method is this MethodInfo's position in
        /// Data.Methods, so the MethodInfo must already be in that list. If it is not, IndexOf
        /// returns -1 and the uint cast turns that into 4294967295. Every call appends another
        /// body.
        /// </summary>
        public MethodBodyBuilder AddBody()
        {
            var m = new MethodBodyInfo();
            m.Method = (uint)Parent.Data.Methods.IndexOf(MethodInfo);
            Parent.Data.MethodBodies.Add(m);
            return new MethodBodyBuilder(this, m);
        }
    }

    /// <summary>
    /// Method signature record. On the stream the order is parameter count, return type, parameter
    /// types, name, flags byte, then optional defaults and optional parameter names.
    /// </summary>
    public sealed class MethodInfo : IBitStreamWriteable, IBitStreamReadable
    {
        private Collection<uint> _parameterTypes = new Collection<uint>();
        private Collection<uint> _parameterNames = new Collection<uint>();

        public uint ReturnType
        {
            get;
            set;
        }

        public MethodInfoFlags Flags
        {
            get;
            set;
        }

        public Collection<uint> ParameterTypes
        {
            get { return _parameterTypes; }
        }

        public Collection<uint> ParameterNames
        {
            get { return _parameterNames; }
        }

        public OptionInfo Options
        {
            get;
            set;
        }

        public uint Name
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            // The parameter count is taken from ParameterTypes. The names section that follows has
            // no count of its own, so under HasParamNames ParameterNames must hold exactly as many
            // entries.
            ASWriter.WriteU30(writer, (uint)_parameterTypes.Count);
            ASWriter.WriteU30(writer, ReturnType);

            foreach (uint paramType in _parameterTypes)
            {
                ASWriter.WriteU30(writer, paramType);
            }

            ASWriter.WriteU30(writer, Name);
            writer.Write((byte)Flags);

            // Options is written only under HasOptional. Read creates it only under the same flag,
            // so after a read without that flag Options stays null.
            if ((Flags & MethodInfoFlags.HasOptional) != 0)
            {
                writer.Write(Options);
            }

            if ((Flags & MethodInfoFlags.HasParamNames) != 0)
            {
                foreach (uint paramName in _parameterNames)
                {
                    ASWriter.WriteU30(writer, paramName);
                }
            }
        }

        public void Read(BitStreamReader reader)
        {
            // The count is kept as an int because it is used again below to size the name list.
            int paramCount = (int)ASReader.ReadU30(reader);
            ReturnType = ASReader.ReadU30(reader);

            for (int i = 0; i < paramCount; i++)
            {
                _parameterTypes.Add(ASReader.ReadU30(reader));
            }

            Name = ASReader.ReadU30(reader);
            Flags = (MethodInfoFlags)reader.ReadByte();

            if ((Flags & MethodInfoFlags.HasOptional) != 0)
            {
                Options = new OptionInfo();
                reader.Read(Options);
            }

            // When present, the names are exactly paramCount U30 values with no count prefix.
            if ((Flags & MethodInfoFlags.HasParamNames) != 0)
            {
                for (int i = 0; i < paramCount; i++)
                {
                    _parameterNames.Add(ASReader.ReadU30(reader));
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Base of the name forms. Write emits the kind byte, then the subclass's fields. Reading goes
    /// only through the static Read factory, which picks the subclass from that byte.
    /// </summary>
    public abstract class Multiname : IBitStreamWriteable
    {
        public MultinameKind MultinameKind
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            writer.Write((byte)MultinameKind);
            WriteData(writer);
        }

        public static Multiname Read(BitStreamReader reader)
        {
            Multiname result;
            // A byte outside MultinameKind throws NotImplementedException after the byte has
            // already been consumed from the reader.
            switch ((MultinameKind)reader.ReadByte())
            {
                case MultinameKind.Multiname:
                    result = new MultinameMultiname();
                    break;
                case MultinameKind.MultinameA:
                    result = new MultinameMultinameA();
                    break;
                case MultinameKind.MultinameL:
                    result = new MultinameMultinameL();
                    break;
                case MultinameKind.MultinameLA:
                    result = new MultinameMultinameLA();
                    break;
                case MultinameKind.QName:
                    result = new MultinameQName();
                    break;
                case MultinameKind.QNameA:
                    result = new MultinameQNameA();
                    break;
                case MultinameKind.RTQName:
                    result = new MultinameRTQName();
                    break;
                case MultinameKind.RTQNameA:
                    result = new MultinameRTQNameA();
                    break;
                case MultinameKind.RTQNameL:
                    result = new MultinameRTQNameL();
                    break;
                case MultinameKind.RTQNameLA:
                    result = new MultinameRTQNameLA();
                    break;
                default:
                    throw new NotImplementedException();
            }

            // The subclass constructor has already set MultinameKind, so only the data fields are
            // left to read.
            result.ReadData(reader);
            return result;
        }

        #endregion

        protected abstract void ReadData(BitStreamReader reader);
        protected abstract void WriteData(BitStreamWriter writer);

        /// <summary>
        /// Each subclass passes its own kind here. The property stays settable, though, and Write
        /// always writes the subclass's fields under whatever byte it holds at that moment.
        /// </summary>
        protected Multiname(MultinameKind kind)
        {
            this.MultinameKind = kind;
        }
    }

    /// <summary>
    /// Layout: a name number, then a namespace-set number, as two U30 values.
    /// </summary>
    public sealed class MultinameMultiname : Multiname
    {

        public MultinameMultiname() : base(MultinameKind.Multiname)
        {
        }

        public uint Name
        {
            get;
            set;
        }

        public uint NamespaceSet
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Name);
            ASWriter.WriteU30(writer, NamespaceSet);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            Name = ASReader.ReadU30(reader);
            NamespaceSet = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Same two-field layout as MultinameMultiname, but with a different kind byte.
    /// </summary>
    public sealed class MultinameMultinameA : Multiname
    {

        public MultinameMultinameA()
            : base(MultinameKind.MultinameA)
        {
        }

        public uint Name
        {
            get;
            set;
        }

        public uint NamespaceSet
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Name);
            ASWriter.WriteU30(writer, NamespaceSet);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            Name = ASReader.ReadU30(reader);
            NamespaceSet = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Stores only a namespace-set number, with no name field.
    /// </summary>
    public sealed class MultinameMultinameL : Multiname
    {

        public MultinameMultinameL()
            : base(MultinameKind.MultinameL)
        {
        }

        public uint NamespaceSet
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, NamespaceSet);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            NamespaceSet = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Same one-field layout as MultinameMultinameL, under its own kind byte.
    /// </summary>
    public sealed class MultinameMultinameLA : Multiname
    {

        public MultinameMultinameLA()
            : base(MultinameKind.MultinameLA)
        {
        }

        public uint NamespaceSet
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, NamespaceSet);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            NamespaceSet = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Namespace number first, then name, which is the reverse of MultinameMultiname's field order.
    /// </summary>
    public sealed class MultinameQName : Multiname
    {

        public MultinameQName()
            : base(MultinameKind.QName)
        {
        }

        public uint Ns
        {
            get;
            set;
        }

        public uint Name
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Ns);
            ASWriter.WriteU30(writer, Name);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            Ns = ASReader.ReadU30(reader);
            Name = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Same namespace-then-name layout as MultinameQName.
    /// </summary>
    public sealed class MultinameQNameA : Multiname
    {

        public MultinameQNameA()
            : base(MultinameKind.QNameA)
        {
        }

        public uint Ns
        {
            get;
            set;
        }

        public uint Name
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Ns);
            ASWriter.WriteU30(writer, Name);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            Ns = ASReader.ReadU30(reader);
            Name = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Stores only a name number, with no namespace field.
    /// </summary>
    public sealed class MultinameRTQName : Multiname
    {

        public MultinameRTQName()
            : base(MultinameKind.RTQName)
        {
        }

        public uint Name
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Name);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            Name = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Same single-name layout as MultinameRTQName.
    /// </summary>
    public sealed class MultinameRTQNameA : Multiname
    {

        public MultinameRTQNameA()
            : base(MultinameKind.RTQNameA)
        {
        }

        public uint Name
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Name);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            Name = ASReader.ReadU30(reader);
        }

        #endregion
    }

    /// <summary>
    /// Nothing follows the kind byte. Both overrides are empty, so the whole entry is one byte.
    /// </summary>
    public sealed class MultinameRTQNameL : Multiname
    {

        public MultinameRTQNameL()
            : base(MultinameKind.RTQNameL)
        {
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
        }

        protected override void ReadData(BitStreamReader reader)
        {
        }

        #endregion
    }

    /// <summary>
    /// Also empty after the kind byte, like MultinameRTQNameL.
    /// </summary>
    public sealed class MultinameRTQNameLA : Multiname
    {

        public MultinameRTQNameLA()
            : base(MultinameKind.RTQNameLA)
        {
        }

        #region IBitStreamWriteable Members

        protected override void WriteData(BitStreamWriter writer)
        {
        }

        protected override void ReadData(BitStreamReader reader)
        {
        }

        #endregion
    }

    /// <summary>
    /// A kind byte followed by a U30 name number. MethodBodyWriter.QName builds these with
    /// PackageNamespace.
    /// </summary>
    public sealed class NamespaceInfo : IBitStreamWriteable, IBitStreamReadable
    {

        public NamespaceKind NamespaceKind
        {
            get;
            set;
        }

        public uint Name
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            writer.Write((byte)NamespaceKind);
            ASWriter.WriteU30(writer, Name);
        }

        public void Read(BitStreamReader reader)
        {
            NamespaceKind = (NamespaceKind)reader.ReadByte();
            Name = ASReader.ReadU30(reader);
        }

        #endregion

    }

    /// <summary>
    /// Counted list of U30 namespace numbers. An empty set is written as a single count of 0.
    /// </summary>
    public sealed class NamespaceSet : IBitStreamWriteable, IBitStreamReadable
    {
        private Collection<uint> _namespaceIndexes = new Collection<uint>();

        public Collection<uint> NamespaceIndexes
        {
            get { return _namespaceIndexes; }
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, (uint)NamespaceIndexes.Count);
            foreach (uint namespaceIndex in NamespaceIndexes)
            {
                ASWriter.WriteU30(writer, namespaceIndex);
            }
        }

        /// <summary>
        /// Entries are appended to any already present.
        /// </summary>
        public void Read(BitStreamReader reader)
        {
            uint count = ASReader.ReadU30(reader);
            for (uint i = 0; i < count; i++)
            {
                NamespaceIndexes.Add(ASReader.ReadU30(reader));
            }
        }

        #endregion

    }

    /// <summary>
    /// One default value: a U30 value number, then a kind byte. This is the opposite order from
    /// NamespaceInfo.
    /// </summary>
    public sealed class OptionDetail : IBitStreamWriteable, IBitStreamReadable
    {

        public uint Value
        {
            get;
            set;
        }

        public ValueKind Kind
        {
            get;
            set;
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Value);
            writer.Write((byte)Kind);
        }

        public void Read(BitStreamReader reader)
        {
            Value = ASReader.ReadU30(reader);
            Kind = (ValueKind)reader.ReadByte();
        }

        #endregion

    }

    /// <summary>
    /// Counted list of OptionDetail entries, serialized only when the owning MethodInfo has
    /// HasOptional.
    /// </summary>
    public sealed class OptionInfo : IBitStreamWriteable, IBitStreamReadable
    {
        private Collection<OptionDetail> _details = new Collection<OptionDetail>();

        public Collection<OptionDetail> Details
        {
            get { return _details; }
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, (uint)Details.Count);

            foreach (OptionDetail optionDetail in _details)
            {
                writer.Write(optionDetail);
            }
        }

        public void Read(BitStreamReader reader)
        {
            uint detailCount = ASReader.ReadU30(reader);

            for (uint i = 0; i < detailCount; i++)
            {
                OptionDetail optionDetail = new OptionDetail();
                optionDetail.Read(reader);
                _details.Add(optionDetail);
            }
        }

        #endregion

    }

    /// <summary>
    /// Holds a list of parameter numbers. It implements neither stream interface, so nothing here
    /// reads or writes it.
    /// </summary>
    public sealed class ParamInfo
    {
        private Collection<uint> _parameterNames = new Collection<uint>();

        public Collection<uint> ParameterNames
        {
            get { return _parameterNames; }
        }

    }

    /// <summary>
    /// Pairs a ScriptInfo with its ActionScriptBuilder and adds no behavior of its own.
    /// </summary>
    public sealed class ScriptBuilder
    {

        public ScriptBuilder(ActionScriptBuilder parent, ScriptInfo script)
        {
            Parent = parent;
            ScriptInfo = script;
        }
        public ActionScriptBuilder Parent { get; private set; }
        public ScriptInfo ScriptInfo { get; private set; }
    }

    /// <summary>
    /// Script record: an Init number, then a counted list of traits.
    /// </summary>
    public sealed class ScriptInfo : IBitStreamWriteable, IBitStreamReadable
    {
        private Collection<TraitsInfo> _traits = new Collection<TraitsInfo>();

        public uint Init
        {
            get;
            set;
        }

        public Collection<TraitsInfo> Traits
        {
            get { return _traits; }
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Init);
            ASWriter.WriteU30(writer, (uint)_traits.Count);
            foreach (TraitsInfo traits in _traits)
            {
                writer.Write(traits);
            }
        }

        public void Read(BitStreamReader reader)
        {
            Init = ASReader.ReadU30(reader);
            uint traitsCount = ASReader.ReadU30(reader);

            for (uint i = 0; i < traitsCount; i++)
            {
                // The factory is needed here because each trait's subclass is known only from its
                // kind byte.
                TraitsInfo traitsInfo = ActionScript.TraitsInfo.ReadFrom(reader);
                _traits.Add(traitsInfo);
            }
        }

        #endregion

    }

    /// <summary>
    /// Class trait data: slot id, then ClassI, as two U30 values.
    /// </summary>
    public sealed class TraitsClass : TraitsInfo
    {

        public TraitsClass()
            : base(TraitsKind.Class)
        {
        }

        public uint SlotId
        {
            get;
            set;
        }

        public uint ClassI
        {
            get;
            set;
        }

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, SlotId);
            ASWriter.WriteU30(writer, ClassI);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            SlotId = ASReader.ReadU30(reader);
            ClassI = ASReader.ReadU30(reader);
        }
    }

    /// <summary>
    /// Const trait data: slot id, type name and value index, plus a value-kind byte that appears
    /// only for a non-zero index.
    /// </summary>
    public sealed class TraitsConst : TraitsInfo
    {

        public TraitsConst() : base(TraitsKind.Const)
        {
        }

        public uint SlotId
        {
            get;
            set;
        }

        public uint TypeName
        {
            get;
            set;
        }

        public uint ValueIndex
        {
            get;
            set;
        }

        public byte ValueKind
        {
            get;
            set;
        }

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, SlotId);
            ASWriter.WriteU30(writer, TypeName);
            ASWriter.WriteU30(writer, ValueIndex);
            // With ValueIndex 0, no byte is written or read, so ValueKind keeps its previous value
            // (0 on a new object).
            if (ValueIndex > 0)
            {
                writer.Write(ValueKind);
            }
        }

        protected override void ReadData(BitStreamReader reader)
        {
            SlotId = ASReader.ReadU30(reader);
            TypeName = ASReader.ReadU30(reader);
            ValueIndex = ASReader.ReadU30(reader);
            if (ValueIndex > 0)
            {
                ValueKind = reader.ReadByte();
            }
        }
    }

    /// <summary>
    /// Function trait data: slot id, then function number.
    /// </summary>
    public sealed class TraitsFunction : TraitsInfo
    {
        public TraitsFunction()
            : base(TraitsKind.Function)
        {
        }

        public uint SlotId
        {
            get;
            set;
        }

        public uint Function
        {
            get;
            set;
        }

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, SlotId);
            ASWriter.WriteU30(writer, Function);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            SlotId = ASReader.ReadU30(reader);
            Function = ASReader.ReadU30(reader);
        }
    }

    /// <summary>
    /// Getter trait data: disp id, then method number. TraitsMethod and TraitsSetter use the same
    /// layout.
    /// </summary>
    public sealed class TraitsGetter : TraitsInfo
    {
        public TraitsGetter()
            : base(TraitsKind.Getter)
        {
        }

        public uint DispId
        {
            get;
            set;
        }

        public uint Method
        {
            get;
            set;
        }

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, DispId);
            ASWriter.WriteU30(writer, Method);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            DispId = ASReader.ReadU30(reader);
            Method = ASReader.ReadU30(reader);
        }
    }

    /// <summary>
    /// Base of all trait kinds: name index, kind byte, then kind-specific data. The Metadata
    /// collection follows only when the metadata bit of the kind byte is set.
    /// </summary>
    public abstract class TraitsInfo : IBitStreamWriteable, IBitStreamReadable
    {
        /// <summary>
        /// Entries added while Kind lacks bit 0x40 are dropped by Write and never read back.
        /// </summary>
        private Collection<uint> _metadata = new Collection<uint>();

        protected TraitsInfo(TraitsKind kind)
        {
            Kind = kind;
        }

        public uint Name
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the full kind byte, including high bits such as 0x40, not just the trait type.
        /// ReadFrom stores it unmasked.
        /// </summary>
        public TraitsKind Kind
        {
            get;
            set;
        }

        public Collection<uint> Metadata
        {
            get { return _metadata; }
        }

        #region IBitStreamWriteable Members

        public void Write(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, Name);
            writer.Write((byte)Kind);
            WriteData(writer);
            // Metadata follows the subclass data, and both read paths consume it at the same
            // position.
            if (((byte)Kind & 0x40) != 0)
            {
                ASWriter.WriteU30(writer, (uint)_metadata.Count);
                foreach (uint metadata in _metadata)
                {
                    ASWriter.WriteU30(writer, metadata);
                }
            }
        }

        /// <summary>
        /// Re-reads name and kind into a subclass that is already chosen. If the low nibble names a
        /// different trait type, the data is still parsed with this subclass's layout.
        /// </summary>
        public void Read(BitStreamReader reader)
        {
            Name = ASReader.ReadU30(reader);
            Kind = (TraitsKind)reader.ReadByte();
            ReadData(reader);
            ReadMetadata(reader);
        }

        /// <summary>
        /// Reads name and kind, picks the subclass from the low four bits, then puts back the full
        /// byte and overwrites the constructor's kind. Example: for byte 0x41, 0x41 &amp; 0x0F =
        /// 0x01 drives the switch. Kind keeps 0x41, so ReadMetadata sees 0x40 and reads a metadata
        /// list.
        /// </summary>
        public static TraitsInfo ReadFrom(BitStreamReader reader)
        {
            uint name = ASReader.ReadU30(reader);
            byte kindByte = reader.ReadByte();
            TraitsKind kind = (TraitsKind)kindByte;
            
            TraitsInfo result;
            switch ((TraitsKind)(kindByte & 0x0F))
            {
                case TraitsKind.Slot:
                    result = new TraitsSlot();
                    break;
                case TraitsKind.Method:
                    result = new TraitsMethod();
                    break;
                case TraitsKind.Getter:
                    result = new TraitsGetter();
                    break;
                case TraitsKind.Setter:
                    result = new TraitsSetter();
                    break;
                case TraitsKind.Class:
                    result = new TraitsClass();
                    break;
                case TraitsKind.Function:
                    result = new TraitsFunction();
                    break;
                case TraitsKind.Const:
                    result = new TraitsConst();
                    break;
                default:
                    // Low-nibble values outside the seven listed kinds throw after the name and
                    // kind byte are already consumed.
                    throw new NotImplementedException();
            }

            result.Name = name;
            result.Kind = kind;
            result.ReadData(reader);
            result.ReadMetadata(reader);
            return result;
        }

        /// <summary>
        /// Appends to existing entries instead of replacing them.
        /// </summary>
        private void ReadMetadata(BitStreamReader reader)
        {
            if (((byte)Kind & 0x40) != 0)
            {
                uint metadataCount = ASReader.ReadU30(reader);
                for (uint i = 0; i < metadataCount; i++)
                {
                    _metadata.Add(ASReader.ReadU30(reader));
                }
            }
        }
        #endregion

        protected abstract void WriteData(BitStreamWriter writer);
        protected abstract void ReadData(BitStreamReader reader);
    }

    /// <summary>
    /// Method trait data in the same disp id and method layout as TraitsGetter.
    /// </summary>
    public sealed class TraitsMethod : TraitsInfo
    {
        public TraitsMethod()
            : base(TraitsKind.Method)
        {
        }

        public uint DispId
        {
            get;
            set;
        }

        public uint Method
        {
            get;
            set;
        }

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, DispId);
            ASWriter.WriteU30(writer, Method);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            DispId = ASReader.ReadU30(reader);
            Method = ASReader.ReadU30(reader);
        }
    }

    /// <summary>
    /// Setter trait data in the same disp id and method layout as TraitsGetter.
    /// </summary>
    public sealed class TraitsSetter : TraitsInfo
    {
        public TraitsSetter()
            : base(TraitsKind.Setter)
        {
        }

        public uint DispId
        {
            get;
            set;
        }

        public uint Method
        {
            get;
            set;
        }

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, DispId);
            ASWriter.WriteU30(writer, Method);
        }

        protected override void ReadData(BitStreamReader reader)
        {
            DispId = ASReader.ReadU30(reader);
            Method = ASReader.ReadU30(reader);
        }
    }

    /// <summary>
    /// Same layout as TraitsConst, including a value-kind byte that is present only for a non-zero
    /// ValueIndex.
    /// </summary>
    public sealed class TraitsSlot : TraitsInfo
    {

        public TraitsSlot() : base(TraitsKind.Slot)
        {
        }

        public uint SlotId
        {
            get;
            set;
        }

        public uint TypeName
        {
            get;
            set;
        }

        public uint ValueIndex
        {
            get;
            set;
        }

        public byte ValueKind
        {
            get;
            set;
        }

        protected override void WriteData(BitStreamWriter writer)
        {
            ASWriter.WriteU30(writer, SlotId);
            ASWriter.WriteU30(writer, TypeName);
            ASWriter.WriteU30(writer, ValueIndex);
            if (ValueIndex > 0)
            {
                writer.Write(ValueKind);
            }
        }

        protected override void ReadData(BitStreamReader reader)
        {
            SlotId = ASReader.ReadU30(reader);
            TypeName = ASReader.ReadU30(reader);
            ValueIndex = ASReader.ReadU30(reader);
            if (ValueIndex > 0)
            {
                ValueKind = reader.ReadByte();
            }
        }
    }
}
