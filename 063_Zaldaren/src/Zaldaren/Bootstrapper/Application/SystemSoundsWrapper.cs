/*
 * Plays a chosen system sound by mapping each of the five handled SystemSound values onto the
 * matching System.Media.SystemSounds sound, behind the ISystemSounds interface.
 */
using System;
using System.Media;

namespace Zaldaren.Bootstrapper.Application
{
    #region Usings

    #endregion

    internal sealed class SystemSoundsWrapper : ISystemSounds
    {
        #region Methods

        public void PlaySound(SystemSound sound)
        {
            switch (sound)
            {
                case SystemSound.Asterisk:
                    System.Media.SystemSounds.Asterisk.Play();
                    break;

                case SystemSound.Beep:
                    System.Media.SystemSounds.Beep.Play();
                    break;

                case SystemSound.Exclamation:
                    System.Media.SystemSounds.Exclamation.Play();
                    break;

                case SystemSound.Hand:
                    System.Media.SystemSounds.Hand.Play();
                    break;

                case SystemSound.Question:
                    System.Media.SystemSounds.Question.Play();
                    break;

                // Any value other than the five handled ones throws ArgumentOutOfRangeException
                // naming the sound parameter, and nothing is played.
                default:
                    throw new ArgumentOutOfRangeException("sound");
            }
        }

        #endregion
    }
}
