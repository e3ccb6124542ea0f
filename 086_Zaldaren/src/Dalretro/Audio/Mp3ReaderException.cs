/*
 * An audio exception whose `Message` is the text given at construction. The parameterless
 * constructor leaves that text empty.
 */
using System;


namespace Dalretro.Audio
{
    [Serializable()]
    public class Mp3ReaderException : AudioException
    {
        string _message = "";
        public Mp3ReaderException(string message)
        {
            _message = message;
        }

        public Mp3ReaderException()
            : this("")
        {

        }

        public override String Message
        {
            get
            {
                return _message;
            }
        }



    }

}
