/*
 * Parses .NET type name strings into a SerializedTypeName tree, and writes such a tree back out.
 * TryParse hands a fresh root to a recursive-descent parser whose methods mirror grammar rules. A
 * one-token lookahead lexer keeps currentToken and nextToken, and GetIdentifier reads identifier
 * text from currentItr, removes escape backslashes and relexes what follows. Name parts split at
 * '+' go into Names, each generic argument becomes a child node, and text after a top-level or
 * bracketed comma becomes Assembly. Pointer, by-ref and array suffixes are checked but not stored,
 * and ToSerializedName writes no top-level Assembly.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zaldaren
{
    public sealed class SerializedTypeName
    {
        public bool IsGenericArgument { get; private set; }

        /// <summary>
        /// Holds the outermost type first and each nested type after it, with escape backslashes
        /// already removed; "Outer+Inner" gives ["Outer", "Inner"].
        /// </summary>
        public List<string> Names { get; } = new();

        /// <summary>
        /// For the root, this is every character from the first identifier after the top-level
        /// comma to the end of the string, taken raw and including any Version or Culture parts.
        /// For a bracketed generic argument, it runs up to the unescaped ']'.
        /// </summary>
        public string Assembly { get; private set; } = string.Empty;

        public List<SerializedTypeName> GenericArguments { get; } = new();

        private SerializedTypeName() { }

        /// <summary>
        /// typeName is assigned before parsing, so on failure the caller still gets a partly filled
        /// node. Null and whitespace-only input parse as an empty name and return true, because the
        /// lexer yields End at once and AssemblyQualifiedName accepts End.
        /// </summary>
        public static bool TryParse(string typeNameString, out SerializedTypeName typeName)
        {
            typeName = new();
            return TypeNameParser.TryParse(typeNameString, typeName);
        }

        /// <summary>
        /// The child is appended in source order and returned so the parser can fill it while it is
        /// the current node.
        /// </summary>
        private SerializedTypeName AddGenericArgument()
        {
            SerializedTypeName arg = new()
            {
                IsGenericArgument = true
            };
            GenericArguments.Add(arg);
            return arg;
        }

        // https://github.com/Microsoft/dotnet/blob/f966e7af4af86d47bb22130e3b44e7941064d584/src/System.Private.CoreLib/shared/System/Reflection/TypeNameParser.cs
        // This wasn't just copy and pasted; is simplified to be an informational lexer; not requiring information about arrays or ranks etc that are not required for the serializer
        // Not all .NET Framework type syntax is valid on .NET Core (for example, the identifying assembly if its referred to normally on .NET Core must be passed with 'Assembly.Name, Version=, Culture=, PublicKeyToken='
        private sealed class TypeNameParser
        {
            // 'a*, lib' requires 2 look-ahead tokens
            public static bool TryParse(string typeNameString, SerializedTypeName typeName) => new TypeNameParser(typeNameString, typeName).Start();

            private SerializedTypeName typeName;
            /// <summary>
            /// itr is where the lexer reads next; currentItr is where the current token's text
            /// starts, and GetIdentifier begins reading there.
            /// </summary>
            private int itr;
            private int currentItr;
            private TypeNameTokens currentToken;
            private TypeNameTokens nextToken;
            private readonly string typeNameString;

            private TypeNameParser(string typeNameString, SerializedTypeName typeName)
            {
                typeNameString ??= string.Empty;

                // Prime the lexer.
                this.currentToken = TypeNameTokens.Empty;
                this.nextToken = TypeNameTokens.Empty;
                this.typeName = typeName;
                this.typeNameString = typeNameString;
                this.currentItr = this.itr = 0;
            }

            /// <summary>
            /// Sort of like IEnumerable:Current
            /// </summary>
            private void NextToken()
            {
                // The shift must come before lexing, because LexAToken looks at the old nextToken,
                // now also currentToken, to decide whether to return the PostIdentifier
                // placeholder.
                currentToken = nextToken;
                currentItr = itr;
                nextToken = LexAToken();
            }

            /// <summary>
            /// Looks ahead one token to see if the next token is the token you'd expect
            /// </summary>
            /// <param name="token"></param>
            /// <returns></returns>
            private bool NextTokenIs(TypeNameTokens token) => (nextToken & token) != 0;
            /// <summary>
            /// Both tests check for any shared bit, so the composite values in TypeNameTokens act
            /// as sets; GenericArgument, for example, matches either '[' or an identifier.
            /// </summary>
            private bool TokenIs(TypeNameTokens token) => (currentToken & token) != 0;

            private static bool IsTypeNameReservedChar(char ch) => ch is '&' or '\\' or '*' or '+' or ',' or '[' or ']';

            // Main loop of the lexer
            private TypeNameTokens LexAToken()
            {
                // When the token just lexed was an identifier, the lexer returns PostIdentifier
                // without moving, because the identifier's length is not known yet. GetIdentifier
                // later sets itr past the text and relexes. Once End is reached it keeps returning
                // End, and whitespace between tokens is skipped.
                while (true)
                {
                    // 'Fake' recursion
                    if (nextToken == TypeNameTokens.Identifier) return TypeNameTokens.PostIdentifier;
                    if (nextToken == TypeNameTokens.End) return TypeNameTokens.End;
                    if (itr >= typeNameString.Length) return TypeNameTokens.End;
                    if (!char.IsWhiteSpace(typeNameString[itr])) break;
                    itr++;
                }

                char ch = typeNameString[itr];

                ++itr;
                switch (ch)
                {
                    case ',':
                        return TypeNameTokens.Comma;
                    case '[':
                        return TypeNameTokens.OpenSquareBracket;
                    case ']':
                        return TypeNameTokens.CloseSquareBracket;
                    case '&':
                        return TypeNameTokens.Amperstand;
                    case '*':
                        return TypeNameTokens.Asterisk;
                    case '+':
                        return TypeNameTokens.Plus;
                    // A backslash can only start an escaped identifier, so like any other
                    // character it is pushed back and reported as Identifier, leaving itr on the
                    // identifier's first character.
                    case '\\':
                        --itr;
                        return TypeNameTokens.Identifier;
                    default:
                        --itr;
                        return TypeNameTokens.Identifier;
                }
            }

            // Grabs the current identifier as a string, in one of three different ways.
            private string GetIdentifier(TypeNameIdentifiers identifierType)
            {
                // Id mode stops at the first unescaped reserved character or at the end.
                // FusionName takes everything to the end. EmbeddedFusionName stops at the first
                // ']' not preceded by a backslash. Backslash positions are recorded so they can be
                // cut out below.
                int begin = currentItr;
                List<int> escapeLocations = new();

                if (identifierType == TypeNameIdentifiers.Id)
                {
                    bool isEnd = false;
                    while (!isEnd)
                    {
                        char ch = currentItr < typeNameString.Length ? typeNameString[currentItr] : '\0';
                        ++currentItr;
                        switch (ch)
                        {
                            // emb_id fall thru only on unescapted 'special' chars
                            case '\0':
                            case ']':
                            case '[':
                            case '&':
                            case '*':
                            case '+':
                            case ',':
                                isEnd = true;
                                break;
                            // A backslash is valid only before a reserved character, which is then
                            // kept as part of the name. Any other character after it, or a
                            // backslash at the end, makes the identifier null.
                            case '\\':
                                escapeLocations.Add(currentItr - 1);
                                if (currentItr < typeNameString.Length && IsTypeNameReservedChar(typeNameString[currentItr]))
                                {
                                    ++currentItr;
                                    break;
                                }
                                // Returning null leaves itr and nextToken untouched, so the
                                // parser's next token becomes the PostIdentifier placeholder. The
                                // enclosing rule then finds it where it expects ',', ']' or End,
                                // and fails.
                                return null;
                            default:
                                break;
                        }
                    }

                    --currentItr; // always back up one char since only the end char will tell us we're done
                }
                else if (identifierType == TypeNameIdentifiers.FusionName)
                {
                    // The top-level assembly spec runs to the end of the input, so commas inside
                    // it, such as the one before Version=, are not treated as separators, and no
                    // escapes are removed.
                    currentItr = typeNameString.Length;
                }
                else if (identifierType == TypeNameIdentifiers.EmbeddedFusionName)
                {
                    while (currentItr < typeNameString.Length && typeNameString[currentItr] != ']')
                    {
                        // Only "\]" is an escape here: the backslash is recorded and both
                        // characters are skipped, so "Lib\]x]" yields "Lib]x".
                        if (typeNameString[currentItr] == '\\' && currentItr + 1 < typeNameString.Length && typeNameString[currentItr + 1] == ']')
                        {
                            escapeLocations.Add(currentItr);
                            ++currentItr;
                        }
                        else if (currentItr >= typeNameString.Length)
                        {
                            return null;
                        }

                        ++currentItr;
                    }

                    // Reaching the end without a closing ']' returns null, which affects the
                    // parser the same way as an invalid escape in Id mode.
                    if (currentItr >= typeNameString.Length)
                    {
                        return null;
                    }
                }
                else // unreachable default case
                {
                    return null;
                }

                // amortize symbol.Substring
                itr = currentItr;
                // Relexing here replaces the PostIdentifier placeholder with the real token after
                // the identifier; the caller's NextToken then makes it current.
                nextToken = LexAToken();

                if (escapeLocations.Count < 1)
                {
                    return typeNameString.Substring(begin, currentItr - begin);
                }

                // Backslashes are cut by copying the gaps between them: for "A\+B", "A" is copied,
                // srcIdx skips index 1, and "+B" is appended, giving "A+B".
                StringBuilder str = new StringBuilder(currentItr - begin - escapeLocations.Count);
                int srcIdx = begin;
                foreach (int location in escapeLocations)
                {
                    str.Append(typeNameString, srcIdx, location - srcIdx);
                    srcIdx = location + 1;
                }

                if (srcIdx < typeNameString.Length)
                {
                    str.Append(typeNameString, srcIdx, currentItr - srcIdx);
                }

                return str.ToString();
            }

            /// <summary>
            /// Two NextToken calls are needed because the lexer starts with both tokens Empty;
            /// after them, currentToken is the first real token.
            /// </summary>
            private bool Start()
            {
                // Prime the lexer.
                NextToken();
                NextToken();

                return AssemblyQualifiedName();
            }

            // ... ',' <assemblySpec>
            // ws* <identifier> ws* ',' ws* <identifier> '=' ws* .
            // ws* <identifier> ws* '=' ws* .
            private bool AssemblyQualifiedName()
            {
                // AssemblyQualifiedName is End | Identifier, so the input must be empty or start
                // with an identifier; a leading '[' or ',' fails.
                if (!TokenIs(TypeNameTokens.AssemblyQualifiedName)) return false;

                if (TokenIs(TypeNameTokens.End))
                    return true;

                if (!FullName())
                    return false;

                if (TokenIs(TypeNameTokens.Comma))
                {
                    NextToken();
                    if (!AssemblySpecification())
                        return false;
                }

                // Anything left after the name, its qualifiers and an optional assembly spec, such
                // as a stray ']', makes the whole parse fail.
                if (!TokenIs(TypeNameTokens.End))
                    return false;

                return true;
            }

            // <identifier>
            // ws* <identifier> ws* '=' ws* <term> ws* .
            // ws* <identifier> ws* ',' ws* <identifier> ws* '=' ws* <term2> ws* .
            private bool AssemblySpecification()
            {
                if (!TokenIs(TypeNameTokens.Identifier))
                    return false;

                string fusionName = GetIdentifier(TypeNameIdentifiers.FusionName);
                if (fusionName != null)
                {
                    typeName.Assembly = fusionName;
                }

                NextToken();
                return true;
            }
            // <name> <genericParameters> <qualifier>
            private bool FullName()
            {
                if (!TokenIs(TypeNameTokens.Identifier))
                    return false;

                if (!Name())
                    return false;
                if (!GenericParameters())
                    return false;
                if (!Qualifier())
                    return false;

                return true;
            }

            // '[' <typeSpec1> ',' ... ']'

            // ws* '[' ws* <typeSpec1> ws* ',' ws* ... ws* ']'
            // ws* '[[' <typeSpec2> ws* ',' ws* ... ws* ']'
            private bool GenericParameters()
            {
                // The lookahead decides between generics and an array. "List`1[[System.Int32,
                // mscorlib]]" or "Pair`2[A,B]" start a generic list, while "Int32[]", "Int32[,]"
                // and "Int32[*]" leave the '[' for Qualifier.
                if (!TokenIs(TypeNameTokens.GenericParameter))
                    return true;

                if (!NextTokenIs(TypeNameTokens.GenericArgument))
                    return true;

                NextToken();
                if (!GenericArguments())
                    return false;

                if (!TokenIs(TypeNameTokens.CloseSquareBracket))
                    return false;

                NextToken();

                return true;
            }

            // <genericArgument> ',' ...
            private bool GenericArguments()
            {
                while (true)
                {
                    if (!TokenIs(TypeNameTokens.GenericArgument))
                        return false;

                    if (!GenericArgument())
                        return false;

                    if (!TokenIs(TypeNameTokens.Comma))
                        return true;

                    NextToken();
                }
            }

            // <esc_typespec2> | <esc_typespec1>
            // '[' <typeSpec2> ']'
            // <typeSpec1>
            private bool GenericArgument()
            {
                // Swapping typeName makes the name and assembly rules below write into the new
                // child instead of the parent; the parent is put back after a successful argument.
                SerializedTypeName oldName = typeName;
                typeName = typeName.AddGenericArgument();

                // A bracketed argument may carry its own assembly, as in "[System.Int32,
                // mscorlib]". An unbracketed one is only a name, because a comma there separates
                // arguments.
                if (TokenIs(TypeNameTokens.OpenSquareBracket))
                {
                    NextToken();
                    if (!EndAssemblyQualifiedName())
                        return false;
                    if (!TokenIs(TypeNameTokens.CloseSquareBracket))
                        return false;
                    NextToken();
                }
                else if (!FullName())
                    return false;

                typeName = oldName;
                return true;
            }

            // <identifier>
            // ws* <identifier> ws* ',' ws* <identifier> ws* '=' ws* <term> ws*
            private bool EndAssemblyQualifiedName()
            {
                if (!TokenIs(TypeNameTokens.Identifier))
                    return false;

                if (!FullName())
                    return false;

                if (TokenIs(TypeNameTokens.Comma))
                {
                    NextToken();
                    if (!EndAssemblySpecification())
                        return false;
                }

                return true;
            }

            // <identifier>
            // ws* <identifier> ws* '=' ws* <term2> ws*
            private bool EndAssemblySpecification()
            {
                if (!TokenIs(TypeNameTokens.Identifier))
                    return false;

                string embeddedFusionName = GetIdentifier(TypeNameIdentifiers.EmbeddedFusionName);
                if (embeddedFusionName != null)
                {
                    typeName.Assembly = embeddedFusionName;
                }

                NextToken();
                return true;
            }

            // They are optional; hence 'true'
            private bool Qualifier()
            {
                // Qualifiers may repeat in any order, as in "Int32*[]", but '&' ends the loop, so
                // any further qualifier after it makes the parse fail.
                while (TokenIs(TypeNameTokens.Qualifier))
                {
                    if (TokenIs(TypeNameTokens.Amperstand))
                    {
                        NextToken();
                        // Can only have 1 amperstand, it must be the last qualifier
                        break;
                    }
                    if (TokenIs(TypeNameTokens.Asterisk))
                    {
                        NextToken();
                    }
                    else if (!Array())
                    {
                        return false;
                    }
                }

                return true;
            }

            // '[' ws* <commaStar> ws* ']' '[' ws* <rank> ws* ']'
            private bool Array()
            {
                if (!TokenIs(TypeNameTokens.OpenSquareBracket))
                    return false;

                NextToken(); // move past '['

                if (TokenIs(TypeNameTokens.Asterisk))
                {
                    NextToken();
                }
                else
                {
                    // The rank is counted from 1 plus one per comma, so "[,,]" gives 3, but the
                    // count is discarded; only the bracket shape is validated.
                    int rank = 1;
                    if (!Rank(ref rank))
                        return false;
                }

                if (!TokenIs(TypeNameTokens.CloseSquareBracket))
                    return false;

                NextToken();
                return true;
            }

            private bool Rank(ref int rank)
            {
                while (TokenIs(TypeNameTokens.Rank))
                {
                    rank++;

                    NextToken();
                }
                return true;
            }

            /// ws* <identifier> ws* 
            /// Nested types are single <identifier> separated by '+'. i.e. Type match--nested type  
            /// For example, Type match is specified as Namespace.Type+nested . Nested names are stored in order from the top level name to the last level name.
            private bool Name()
            {
                if (!TokenIs(TypeNameTokens.Identifier))
                    return false;

                string icnnames = GetIdentifier(TypeNameIdentifiers.Id);
                if (icnnames != null)
                {
                    typeName.Names.Add(icnnames);
                }

                NextToken();

                // Each '+' must be followed by another identifier, which is appended as the next
                // nested name; "Outer+" fails.
                while (TokenIs(TypeNameTokens.Plus))
                {
                    NextToken();
                    if (!TokenIs(TypeNameTokens.Identifier))
                        return false;

                    icnnames = GetIdentifier(TypeNameIdentifiers.Id);
                    if (icnnames != null)
                    {
                        typeName.Names.Add(icnnames);
                    }
                    NextToken();
                }

                return true;
            }

        }

        [Flags]
        private enum TypeNameIdentifiers : byte
        {
            /// <summary>
            /// These values are compared with ==, so EmbeddedFusionName being numerically Id |
            /// FusionName (0x03) does not make it match either of them.
            /// </summary>
            Id = 0x01,
            FusionName = 0x02,
            EmbeddedFusionName = 0x03,
        }

        [Flags]
        private enum TypeNameTokens : ushort
        {
            Empty = 0x8000,
            Identifier = 0x0001,
            PostIdentifier = 0x0002,
            OpenSquareBracket = 0x0004,
            CloseSquareBracket = 0x0008,
            Comma = 0x0010,
            Plus = 0x0020,
            Asterisk = 0x0040,
            Amperstand = 0x0080,
            End = 0x4000,

            Name = Identifier,
            NestedName = Identifier,
            AssemblySpecification = Identifier,
            /// <summary>
            /// Composite members are bit unions used with TokenIs and NextTokenIs. GenericParameter
            /// is Empty | OpenSquareBracket, Qualifier accepts Empty, '[', '*' or '&amp;', and Rank
            /// accepts ',' or Empty.
            /// </summary>
            GenericParameter = 0x8004,
            FullName = Identifier,
            AssemblyQualifiedName = End | Identifier,
            GenericArgument = OpenSquareBracket | Identifier,
            GenericArguments = OpenSquareBracket | Identifier,
            EndAssemblyQualifiedName = Identifier,
            EndAssemblySpecification = Identifier,
            Array = OpenSquareBracket,
            Qualifier = Empty | Array | Asterisk | Amperstand,
            Rank = Comma | Empty,
        }
    }

    public static class SerializedTypeNameExtensions
    {
        /// <summary>
        /// Each generic argument goes in its own brackets, with its assembly after ", ". For
        /// example, List`1 with argument System.Int32 from mscorlib gives "List`1[[System.Int32,
        /// mscorlib]]". The node's own Assembly is never written, and qualifiers are not stored, so
        /// they cannot be reproduced.
        /// </summary>
        public static string ToSerializedName(this SerializedTypeName source)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(string.Join("+", source.Names.ConvertAll(EscapeName)));

            if (source.GenericArguments.Count > 0)
            {
                builder.Append('[');
                foreach (SerializedTypeName genericArgument in source.GenericArguments)
                {
                    builder.Append("[" + genericArgument.ToSerializedName() + (genericArgument.Assembly.Length > 0 ? ", " + genericArgument.Assembly : string.Empty) + "]");
                }
                builder.Append(']');
            }

            return builder.ToString();
        }

        /// <summary>
        /// Escapes the same reserved characters that the parser's Id mode accepts after a
        /// backslash, so "A+B" becomes "A\+B" and parses back as one name.
        /// </summary>
        private static string EscapeName(string name)
        {
            StringBuilder escaped = new StringBuilder(name.Length);
            foreach (char ch in name)
            {
                if (ch is '&' or '\\' or '*' or '+' or ',' or '[' or ']')
                    escaped.Append('\\');
                escaped.Append(ch);
            }
            return escaped.ToString();
        }
    }
}
