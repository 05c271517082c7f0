/*
 * Takes a string default and stores it as a Uri; the Uri constructor rejects malformed strings.
 */
using System.ComponentModel;

namespace SYVETEC.MagExplorer.Mage.Utilities;

internal class DefaultUriValueAttribute : DefaultValueAttribute
{
    public DefaultUriValueAttribute(string Uri) : base(new Uri(Uri))
    {
    }
}
