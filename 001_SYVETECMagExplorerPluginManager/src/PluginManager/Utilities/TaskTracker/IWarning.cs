/*
 * Describes a warning as a message paired with the exception behind it.
 */
using System;

namespace PluginManager.Utilities.TaskTracker
{
    public interface IWarning
    {
        string Message { get; }
        Exception Cause { get; }
    }
}
