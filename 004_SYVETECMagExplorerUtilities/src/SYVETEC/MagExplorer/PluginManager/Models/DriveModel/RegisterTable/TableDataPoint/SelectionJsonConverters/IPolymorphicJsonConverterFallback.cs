/*
 * Contract for building a T directly from a parsed System.Text.Json node tree.
 */
using System.Text.Json.Nodes;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters;
public interface IPolymorphicJsonConverterFallback<T>
{
    T Parse(JsonNode json);
}
