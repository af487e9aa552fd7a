/*
 * Contract for reporting an exception or a plain message, each with optional key-value extras.
 */
using System;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
    public interface IExceptionCollector
    {
        void CaptureException(Exception e, IEnumerable<KeyValuePair<string, object>> extras = null);
        void CaptureMessage(string message, IEnumerable<KeyValuePair<string, object>> extras = null);
    }

}
