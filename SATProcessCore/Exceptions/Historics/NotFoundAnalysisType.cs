/*
 * Exception with the three standard constructors. It is declared without an access modifier, so it
 * is internal to this assembly.
 */
using System;

namespace SATProcessCore.Exceptions.Historics
{
    class NotFoundAnalysisType : Exception
    {
        public NotFoundAnalysisType() { }
        public NotFoundAnalysisType(string message) : base(message) { }

        public NotFoundAnalysisType(string message, Exception innerException): base(message, innerException){}
    }
}
