/*
 * Exception hierarchy that tags each error with a numeric code, a fixed category name and its
 * creation time. Each subclass supplies its own Spanish default message when none or an empty one
 * is passed, sets the code to 100 by default, and passes its class name as Name.
 */
using System;

namespace SATProcessCore.Exceptions.Errors
{
    public class CustomError : Exception
    {
        public int Code { get; }
        public string Name { get; }
        public DateTime Date { get; }
        /// <summary>
        /// Date is taken from DateTime.Now inside the constructor, so it holds the local time at
        /// which the object was created.
        /// </summary>
        public CustomError(string message, int code, string name) : base(message)
        {
            this.Name = name;
            this.Code = code;
            this.Date = DateTime.Now;
        }
    }
    public class ConnectionError : CustomError
    {
        /// <summary>
        /// Both null and an empty string select the default message. A whitespace-only message is
        /// kept as given, since only IsNullOrEmpty is checked.
        /// </summary>
        public ConnectionError(string message = null, int code = 100) : base(
            string.IsNullOrEmpty(message) ? "Existe un problema al intentar conectar con la Base de Datos, intente más tarde" : message,
            code,
            "ConnectionError")
        { }
    }
    public class ValidationError : CustomError
    {
        public ValidationError(string message = null, int code = 100) : base(
            string.IsNullOrEmpty(message) ? "Por favor verifique su información, algunos datos no  son correctos" : message,
            code,
            "ValidationError")
        { }
    }
    public class InternalError : CustomError
    {
        public InternalError(string message = null, int code = 100) : base(
            string.IsNullOrEmpty(message) ? "Ocurrio un error interno en el sistema" : message,
            code,
            "InternalError")
        { }
    }
    public class ConnectionWSError : CustomError
    {
        public ConnectionWSError(string message = null, int code = 100) : base(
            string.IsNullOrEmpty(message) ? "Existe un problema al intentar conectar con el web service, intente más tarde" : message,
            code,
            "ConnectionWSError")
        { }
    }

    public class AuthWSError : CustomError
    {
        public AuthWSError(string message = null, int code = 100) : base(
            string.IsNullOrEmpty(message) ? "Existe un problema al intentar autenticarse con el WS, intente más tarde" : message,
            code,
            "AuthWSError")
        { }
    }
}
