/// <summary>
/// Delegates that write values through a JsonWriter and convert JSON input back, in untyped and
/// generic forms.
/// </summary>
internal delegate void ExporterFunc(object obj, JsonWriter writer);
public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

internal delegate object ImporterFunc(object input);
public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
