/*
 * A plain Exception subtype with only a default constructor and a message constructor.
 */
using System;

namespace Runtime
{
    internal class TransportException : Exception
    {
        public TransportException()
        {
        }

        public TransportException(string message) : base(message)
        {
        }
    }
}
