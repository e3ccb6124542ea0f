/*
 * Emits the ActionScript 2 bytecode that defines a class at runtime. The constructor builds the
 * fixed setup sequence in Actions: create the constructor function, hang it on _global, set its
 * prototype, and register interfaces. The Register* methods only record fields, properties and
 * methods. Write then combines both parts: a constant pool, a test of whether the type already
 * exists, and an If that jumps over the whole definition when it does. The definition uses two
 * registers: register 1 holds the constructor and register 2 its prototype, so later code depends
 * on the constructor's setup order.
 */
using System;
using System.Collections;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Actions
{
    internal sealed class DefineType : ActionRecord, IActionContainer
    {
        /// <summary>
        /// Records one field. Instance true puts it on the prototype (register 2); false puts it on
        /// the constructor (register 1).
        /// </summary>
        private sealed class FieldInfo
        {
            public string Name;
            public object InitialValue;
            public bool Instance;
        }
        /// <summary>
        /// Names a property plus the prototype member names of its getter and setter; Write skips
        /// entries whose GetName is null.
        /// </summary>
        private sealed class PropertyInfo
        {
            public string Name;
            public string GetName;
            public string SetName;
        }
        /// <summary>
        /// Only the name is kept, and Write uses it solely as a constant pool entry.
        /// </summary>
        private sealed class MethodInfo
        {
            public string Name;
        }
        private readonly ArrayList methodInfos = new ArrayList();
        private readonly ArrayList propertyInfos = new ArrayList();
        private readonly ArrayList fieldInfos = new ArrayList();
        private readonly string typeName;
        /// <summary>
        /// Measures by writing the full record into a scratch stream and subtracting the header
        /// length for Code, so it always reflects the current Actions and registered members.
        /// </summary>
        public override ushort Length
        {
            get
            {
                using (NativeMemoryStream stream = new NativeMemoryStream())
                {
                    BitStreamWriter writer = new BitStreamWriter(stream);
                    this.Write(writer);
                    return (ushort)(stream.Position - (long)ActionRecord.GetHeaderLength(base.Code));
                }
            }
        }
        public ActionRecordCollection Actions { get; } = new ActionRecordCollection();
        /// <summary>
        /// Emits _global[name] = new empty function, then a prototype, then interfaces. Each step
        /// leaves the constructor in register 1 and the prototype in register 2 for the code that
        /// follows.
        /// </summary>
        public DefineType(string name, string baseTypeName, string[] implements)    : base(ActionCode.End)
        {
           typeName = name;
           this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "_global"));
           this.Actions.Add(new SimpleActionRecord(ActionCode.GetVariable));
           this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, typeName));

           //push block
           DefineFunctionActionRecord action = new DefineFunctionActionRecord(string.Empty, new string[]
           {
           });

           this.Actions.Add(action);
           // StoreRegister copies the top of the stack without popping it, so the function stays
           // on the stack for SetMember, which consumes _global, the name and the function.
           this.Actions.Add(new ComplexActionRecord(ActionCode.StoreRegister, (byte)1));
           //register 1 is now the constructor
           //now define _global["classname"] = _constructor object
           this.Actions.Add(new SimpleActionRecord(ActionCode.SetMember));
           if (baseTypeName != null )
           {
               //if there's a base class, make sure we extend it
               AddGetType(typeName, this.Actions, true);
               // Extends pops the superclass first and then the subclass, so the subclass is
               // pushed before it. The base is looked up without the _global prefix, so its first
               // segment is resolved as a variable.
               AddGetType(baseTypeName, this.Actions, false);
               this.Actions.Add(new SimpleActionRecord(ActionCode.Extends));
           }
           else
           {
               //if there's no base class, make sure the class extends MovieClip
               //the MovieClip prototype is needed to make sure 'on' and such works
               this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "_global"));
               this.Actions.Add(new SimpleActionRecord(ActionCode.GetVariable));
               this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, typeName));
               this.Actions.Add(new SimpleActionRecord(ActionCode.GetMember));
               this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "prototype"));
               // 0 is the argument count for NewObject, so this pushes new MovieClip() as the
               // value assigned to constructor.prototype.
               this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Integer, 0));
               this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "MovieClip"));
               this.Actions.Add(new SimpleActionRecord(ActionCode.NewObject));
               this.Actions.Add(new SimpleActionRecord(ActionCode.SetMember));
           }
           //get the prototype value and store it in register 2 (still referencing the constructor at register 1
           this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Register, (byte)1));
           this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "prototype"));
           this.Actions.Add(new SimpleActionRecord(ActionCode.GetMember));
           this.Actions.Add(new ComplexActionRecord(ActionCode.StoreRegister, (byte)2));
           // Because StoreRegister left the prototype on the stack, this Pop keeps the stack
           // balanced.
           this.Actions.Add(new SimpleActionRecord(ActionCode.Pop));

           if (implements != null && implements.Length != 0)
           {
               //make sure we implement all required interfaces
               for (int i = 0; i < implements.Length; i++)
               {
                   AddGetType(implements[i], this.Actions, true);
               }
               // ImplementsOp pops the constructor, then this count, then that many interface
               // objects, which is why the interfaces go first and the constructor last.
               this.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Integer, implements.Length)); 
              
               //then add a reference to the constructor
               AddGetType(typeName, this.Actions, true);

                //call the 'implementsOp' method
               this.Actions.Add(new SimpleActionRecord(ActionCode.ImplementsOp));
           }
        }
        /// <summary>
        /// Builds the lookup sequence in a throwaway ActionBlock so it can be streamed straight to
        /// the writer instead of being appended to a collection.
        /// </summary>
        private static void WriteGetType(string typeName, BitStreamWriter writer, bool includeGlobal)
        {
            ActionBlock block = new ActionBlock();
            AddGetType(typeName, block.Actions, includeGlobal);
            foreach (ActionRecord action in block.Actions)
            {
                writer.Write(action);
            }
        }
        /// <summary>
        /// Pushes the object reached by a dotted path. For "a.b.C" with includeGlobal it emits push
        /// "_global", GetVariable, then push "a"/GetMember, push "b"/GetMember, push "C"/GetMember.
        /// Without includeGlobal, "a" is fetched with GetVariable and the remaining segments with
        /// GetMember.
        /// </summary>
        private static void AddGetType(string typeName, ActionRecordCollection c, bool includeGlobal)
        {
            string[] segments = typeName.Split(new char[]
            {
                '.'
            });
            if (includeGlobal)
            {
                c.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "_global"));
                c.Add(new SimpleActionRecord(ActionCode.GetVariable));
            }
            for (int i = 0; i < segments.Length; i++)
            {
                c.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, segments[i]));
                if (i > 0)
                {
                    c.Add(new SimpleActionRecord(ActionCode.GetMember));
                }
                else
                {
                    if (includeGlobal)
                    {
                        c.Add(new SimpleActionRecord(ActionCode.GetMember));
                    }
                    else
                    {
                        c.Add(new SimpleActionRecord(ActionCode.GetVariable));
                    }
                }
            }
        }
        /// <summary>
        /// Registration only queues data. Nothing is emitted until Write, so order of registration
        /// is the order of assignments.
        /// </summary>
        internal void RegisterField(string name, object initialValue, bool instance)
        {
            fieldInfos.Add(new FieldInfo
            {
                Name = name,
                InitialValue = initialValue,
                Instance = instance
            });
        }
        internal void RegisterProperty(string name, string getName, string setName)
        {
            propertyInfos.Add(new PropertyInfo
            {
                Name = name,
                GetName = getName,
                SetName = setName
            });
        }
        internal void RegisterMethod(string name)
        {
            methodInfos.Add(new MethodInfo
            {
                Name = name
            });
        }
        /// <summary>
        /// Writes the constant pool, the existence test, the If, the setup actions, the member
        /// block and a final Pop in that order. Sizes are computed before writing because the If
        /// needs the byte length to skip.
        /// </summary>
        public override void Write(BitStreamWriter writer)
        {

            object[] poolValues = new object[5 + methodInfos.Count + fieldInfos.Count];
            // The first pool element is the string count: the four fixed names plus one per method
            // and field. With 2 methods and 3 fields that is 9, and the array holds 10 slots.
            poolValues[0] = (ushort)(4 + methodInfos.Count + fieldInfos.Count);
            poolValues[1] = "_global";
            poolValues[2] = "prototype";
            poolValues[3] = "ASSetPropFlags";
            poolValues[4] = "addProperty";
            for (int i = 0; i < methodInfos.Count; i++)
            {
                MethodInfo minfo = (MethodInfo)methodInfos[i];
                poolValues[i + 5] = minfo.Name;
            }
            
            for (int i = 0; i < fieldInfos.Count; i++)
            {
                FieldInfo finfo = (FieldInfo)fieldInfos[i];
                poolValues[i + 5 + methodInfos.Count] = finfo.Name;
            }
            writer.Write(new ComplexActionRecord(ActionCode.ConstantPool, poolValues));

            WriteGetType(typeName, writer, true);
            // Double negation turns _global.<type> into a boolean that is true when the type is
            // already defined. The If below then jumps over the definition, so the definition runs
            // once.
            writer.Write(new SimpleActionRecord(ActionCode.LogicalNot));
            writer.Write(new SimpleActionRecord(ActionCode.LogicalNot));

            ActionBlock protoBlock = new ActionBlock();

            foreach (PropertyInfo pinfo in propertyInfos)
            {
                if (pinfo.GetName != null)
                {
                    if (pinfo.SetName != null)
                    {
                        // addProperty takes its arguments in reverse push order: setter, getter,
                        // name, then the count 3, the prototype and the method name. The setter is
                        // pushed first for that reason.
                        protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Register, (byte)2, PushType.StringLiteral, pinfo.SetName));
                        protoBlock.Actions.Add(new SimpleActionRecord(ActionCode.GetMember));
                    }
                    else
                    {
                        // Without a setter, an empty anonymous function is pushed in the setter
                        // slot so addProperty still receives three arguments.
                        protoBlock.Actions.Add(new DefineFunctionActionRecord(string.Empty, new string[]
                        {
                        }));
                    }
                    protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Register, (byte)2, PushType.StringLiteral, pinfo.GetName));
                    protoBlock.Actions.Add(new SimpleActionRecord(ActionCode.GetMember));
                    protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, pinfo.Name, PushType.Integer, 3, PushType.Register, (byte)2, PushType.StringLiteral, "addProperty"));
                    protoBlock.Actions.Add(new SimpleActionRecord(ActionCode.CallMethod));
                }
            }
            foreach (FieldInfo finfo in fieldInfos)
            {
                if (finfo.Instance)
                {
                    protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Register, (byte)2));
                }
                else
                {
                    protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Register, (byte)1));
                }
                protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, finfo.Name));
                object initialValue = finfo.InitialValue;
                if (initialValue == null)
                {
                    protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Null));
                }
                else
                {
                    // Each value type maps to one push type by exact runtime type, so a long or
                    // float reaches the exception below.
                    if (initialValue is int)
                    {
                        protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Integer, initialValue));
                    }
                    else
                    {
                        if (initialValue is byte)
                        {
                            protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Constant8, initialValue));
                        }
                        else
                        {
                            if (initialValue is short)
                            {
                                protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Constant16, initialValue));
                            }
                            else
                            {
                                if (initialValue is bool)
                                {
                                    protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Boolean, initialValue));
                                }
                                else
                                {
                                    if (initialValue is double)
                                    {
                                        protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Double, initialValue));
                                    }
                                    else
                                    {
                                        if (initialValue is string)
                                        {
                                            protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, initialValue));
                                        }
                                        else
                                        {
                                            throw new Exception("unsupported variable type");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                protoBlock.Actions.Add(new SimpleActionRecord(ActionCode.SetMember));
            }

            //call ASSetPropFlags on the prototype
            protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Integer, 1)); 
            protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Null)); 
            AddGetType(typeName, protoBlock.Actions, true); 
            protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "prototype")); 
            
            protoBlock.Actions.Add(new SimpleActionRecord(ActionCode.GetMember));

            protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.Integer, 3));


            protoBlock.Actions.Add(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "ASSetPropFlags"));
            protoBlock.Actions.Add(new SimpleActionRecord(ActionCode.CallFunction));
            
            // The If offset is the byte length of everything it skips: the header plus body of
            // every action in Actions and in protoBlock.
            ushort size = 0;
            foreach (ActionRecord outerAction in this.Actions)
            {
                size += ActionRecord.GetHeaderLength(outerAction.Code);
                size += outerAction.Length;
            }
            foreach (ActionRecord innerAction in protoBlock.Actions)
            {
                size += ActionRecord.GetHeaderLength(innerAction.Code);
                size += innerAction.Length;
            }

            writer.Write(new ComplexActionRecord(ActionCode.If, size));
            foreach (ActionRecord outerAction in this.Actions)
            {
                writer.Write(outerAction);
            }
            foreach (ActionRecord innerAction in protoBlock.Actions)
            {
                writer.Write(innerAction);
            }
            // When the definition runs, this discards the value that ASSetPropFlags returned. The
            // If jumps to this Pop, so it runs on both paths.
            writer.Write(new SimpleActionRecord(ActionCode.Pop));
        }
        protected override void ReadContent(BitStreamReader reader)
        {
        }
        protected override void WriteContent(BitStreamWriter writer)
        {
        }
    }
}
