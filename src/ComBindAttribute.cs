using System;

/// <summary>
/// Marks a public handler that a button in the scene is bound to.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class ComBindAttribute : Attribute
{
}
