/*
 * Parses command-line tokens of the form --Name=value into the connection settings Type,
 * InstanceName, ChannelId and AddEventLog. Tokens without the prefix, with a wrong number of
 * parts, with an unknown name or with an unparsable value are skipped, so the property keeps its
 * default.
 */
using System;
using System.Diagnostics;
using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Adapter.App
{
  sealed class Arguments : IConnectionArguments
  {
    const string Prefix = "--";
    const char ArgSeparator = '=';

    public ConnectionType Type { get; private set; }

    public string InstanceName { get; private set; }

    public string ChannelId { get; private set; }

    public bool AddEventLog { get; private set; }

    public DataReceivedEventHandler OnOutputDataReceived => null;

    public static Arguments Parse(string[] args)
    {
      // ChannelId defaults to "LOCAL". Type keeps its enum default and InstanceName stays null
      // unless given.
      var arguments = new Arguments()
      {
        ChannelId = "LOCAL"
      };
      for (int index = 0; index < args.Length; index++)
      {
        var arg = args[index];

        if (arg.StartsWith(Arguments.Prefix, StringComparison.Ordinal))
        {
          // This splits on every '=', so "--InstanceName=a=b" yields three parts and is ignored by
          // the length check.
          var pair = arg.Substring(Arguments.Prefix.Length).Split(Arguments.ArgSeparator);

          if (pair.Length == 2)
          {
            var name = pair[0];
            var val = pair[1];

            // Names match the property names case-sensitively, and a repeated name overwrites the
            // earlier value.
            switch (name)
            {
              case nameof(Arguments.Type):
                // The enum parse ignores case, so "--Type=editor" and "--Type=Editor" give the
                // same result.
                if (Enum.TryParse(val, true, out ConnectionType type))
                {
                  arguments.Type = type;
                }
                break;
              case nameof(Arguments.InstanceName):
                arguments.InstanceName = val;
                break;
              case nameof(Arguments.ChannelId):
                arguments.ChannelId = val;
                break;
              case nameof(Arguments.AddEventLog):
                if (bool.TryParse(val, out bool bval))
                {
                  arguments.AddEventLog = bval;
                }
                break;
            }
          }
        }
      }

      return arguments;
    }
  }
}
