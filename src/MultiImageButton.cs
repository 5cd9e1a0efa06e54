using UnityEngine.UI;

/// <summary>
/// A button whose several images follow its state.
/// </summary>
public class MultiImageButton : Button
{
}
