/// <summary>The collapsible box as the designer files name it (they have no usings).</summary>
internal sealed class CollapsiblePanel : Ixledor.UiElements.CollapsibleBox
{
}
