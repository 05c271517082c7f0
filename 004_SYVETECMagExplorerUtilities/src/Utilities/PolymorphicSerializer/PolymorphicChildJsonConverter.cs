/*
 * Lets a converter written for one subtype V be used where only the base type T is known, reading
 * and writing T values as JsonObject.
 */
using System.Text.Json.Nodes;
using System.Text.Json;

namespace SYVETEC.MagExplorer.Utilities.Utilities.PolymorphicSerializer;

public abstract class PolymorphicChildJsonConverter<T>
{
    public abstract T ReadItem(JsonObject obj, JsonSerializerOptions options);
    public abstract JsonObject WriteItem(T value, JsonSerializerOptions options);
}

public abstract class PolymorphicChildJsonConverter<T, V> : PolymorphicChildJsonConverter<T>
    where V : T
{
    protected abstract V Read(JsonObject obj, JsonSerializerOptions options);
    protected abstract JsonObject Write(V value, JsonSerializerOptions options);

    public override T ReadItem(JsonObject obj, JsonSerializerOptions options)
    {
        return Read(obj, options);
    }
    public override JsonObject WriteItem(T value, JsonSerializerOptions options)
    {
        // A value that is not a V throws JsonException instead of being passed to a converter for
        // another type.
        if (value is V v)
        {
            return Write(v, options);
        }
        else
            throw new JsonException();
    }
}
