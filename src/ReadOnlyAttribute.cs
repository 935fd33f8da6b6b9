using System;

/// <summary>
/// Marks a value shown in the inspector for reading only.
/// </summary>
public class ReadOnlyAttribute : Attribute
{
}
