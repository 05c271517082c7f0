using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using SYVETEC.MagExplorer.Utilities.Utilities.PolymorphicSerializer;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters;

/// <summary>
/// Names a derived type of the type it is put on, and the discriminator that stands for it in JSON.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
public sealed class PolymorphicJsonDerivedTypeAttribute(Type derivedType, string typeDiscriminator) : Attribute
{
    public Type DerivedType { get; } = derivedType;
    public string TypeDiscriminator { get; } = typeDiscriminator;
}

/// <summary>
/// The PolymorphicChildJsonConverter that reads and writes the derived type it is put on.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class PolymorphicChildJsonConverterAttribute(Type converterType) : Attribute
{
    public Type ConverterType { get; } = converterType;
}

/// <summary>
/// The IPolymorphicJsonConverterFallback that reads an object whose discriminator names no derived
/// type.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
public sealed class PolymorphicJsonConverterFallbackAttribute<T>(Type fallbackType) : Attribute
{
    public Type FallbackType { get; } = fallbackType;
}

/// <summary>
/// Reads and writes T and the derived types that its PolymorphicJsonDerivedType attributes name,
/// as a JSON object holding the type discriminator under "$type".
/// </summary>
public class RootPolymorphicJsonConverter<T> : JsonConverter<T>
{
    private const string DiscriminatorName = "$type";

    private static readonly Dictionary<string, Type> TypesByName =
        typeof(T).GetCustomAttributes<PolymorphicJsonDerivedTypeAttribute>(false)
                 .ToDictionary(a => a.TypeDiscriminator, a => a.DerivedType);

    public override T? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (JsonNode.Parse(ref reader) is not JsonObject obj)
            return default;

        if (obj.TryGetPropertyValue(DiscriminatorName, out JsonNode? name)
            && name?.GetValue<string>() is string typeName
            && TypesByName.TryGetValue(typeName, out Type? type))
        {
            obj.Remove(DiscriminatorName);
            if (ChildConverter(type) is PolymorphicChildJsonConverter<T> child)
                return child.ReadItem(obj, options);
            return (T?)obj.Deserialize(type, options);
        }

        if (typeof(T).GetCustomAttribute<PolymorphicJsonConverterFallbackAttribute<T>>(false) is { } fallback)
            return ((IPolymorphicJsonConverterFallback<T>)Activator.CreateInstance(fallback.FallbackType, true)!).Parse(obj);

        throw new JsonException();
    }

    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
    {
        Type type = value!.GetType();
        JsonObject obj = new();
        if (TypesByName.FirstOrDefault(pair => pair.Value == type).Key is string typeName)
            obj[DiscriminatorName] = typeName;

        JsonObject data;
        if (ChildConverter(type) is PolymorphicChildJsonConverter<T> child)
            data = child.WriteItem(value, options);
        else if (type != typeof(T))
            data = JsonSerializer.SerializeToNode(value, type, options)!.AsObject();
        else
        {
            // T itself carries this converter, so its properties are written one by one.
            data = new();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetCustomAttribute<JsonIgnoreAttribute>() is null)
                    data[property.GetCustomAttribute<JsonPropertyNameAttribute>()?.Name ?? property.Name] =
                        JsonSerializer.SerializeToNode(property.GetValue(value), property.PropertyType, options);
            }
        }

        foreach ((string key, JsonNode? node) in data.ToList())
        {
            data.Remove(key);
            obj[key] = node;
        }
        obj.WriteTo(writer, options);
    }

    private static PolymorphicChildJsonConverter<T>? ChildConverter(Type type) =>
        type.GetCustomAttribute<PolymorphicChildJsonConverterAttribute>(false) is { } attribute
            ? (PolymorphicChildJsonConverter<T>?)Activator.CreateInstance(attribute.ConverterType, true)
            : null;
}
