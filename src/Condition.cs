/// <summary>
/// Internal enum with five values; InArray is zero, so it is the default.
/// </summary>
internal enum Condition
{
    InArray,
    InObject,
    NotAProperty,
    Property,
    Value
}
