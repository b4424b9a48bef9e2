using UnityEngine;

/// <summary>
/// Marks one entry of a ScrollViewBehavior carousel; the carousel places, shows and hides it, and
/// destroys it on Refresh. Subclasses (CarSelectionScrollViewItem) hold the entry's content.
/// </summary>
public class ScrollViewItem : MonoBehaviour
{
}
