/*
 * Application exception that the ORM code throws for wrapped reflection failures and collected
 * configuration errors; the parameterless form has a fixed message.
 */
using System;

namespace ElvoVio.ORM.Base
{
    public class ElvoVioException : ApplicationException
    {
        public ElvoVioException()
            : base("ElvoVio application exception")
        {

        }

        public ElvoVioException(String msg)
            : base(msg)
        {

        }

        public ElvoVioException(String msg, Exception exception)
            : base(msg, exception)
        {

        }
    }
}
