/// <summary>
/// Sorting layers, used by name: each member must match a sorting layer of the project.
/// </summary>
public enum SortLayers
{
    Default
}
