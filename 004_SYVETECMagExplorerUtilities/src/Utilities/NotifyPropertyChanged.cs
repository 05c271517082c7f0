using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SYVETEC.MagExplorer.Utilities.Utilities;

/// <summary>
/// Base of objects that tell their listeners about changed properties.
/// </summary>
public abstract class NotifyPropertyChanged : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = "") =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
