/*
 * Exception thrown by the vector operations when dimensions differ.
 */
using System;


namespace MATRIX
{
    public class MException : Exception
    {
        public MException(string Message) : base(Message)
        {
        }
    }
}
