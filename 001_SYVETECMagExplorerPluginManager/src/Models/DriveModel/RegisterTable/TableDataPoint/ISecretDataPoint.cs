/*
 * Lets a secret be set from text or from an unsigned number; text is parsed to uint first.
 */
namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    internal interface ISecretDataPoint
    {
        public bool TrySetByValue(string value) => uint.TryParse(value, out var rawValue) && TrySetByValue(rawValue);
        bool TrySetByValue(uint value);
        bool TrySetByText(string value);
    }
}
