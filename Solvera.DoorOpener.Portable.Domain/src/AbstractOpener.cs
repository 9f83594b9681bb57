/*
 * Keeps one static IOpener that callers register through Initialize and later fetch through
 * Opener.
 */
using System;

namespace Solvera.DoorOpener.Portable.Domain
{
    public class AbstractOpener
    {
        private static IOpener _opener;

        public static void Initialize(IOpener opener)
        {
            // Each call replaces the previous opener, and passing null makes Opener throw again.
            _opener = opener;
        }

        public static IOpener Opener
        {
            get
            {
                if (_opener == null)
                {
                    throw new Exception("IOpener not set.");
                }
                return _opener;
            }
        }
    }
}
