// Stand-in for 2D Toolkit's UI components (tk2dButton, tk2dSprite, tk2dTextMesh,
// tk2dUIScrollbar, tk2dUIScrollableArea): they hold what a player would see, and Press is the
// host's finger on a button.
using UnityEngine;

public class tk2dButton : Placeholder
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);
    public event ButtonHandlerDelegate ButtonPressedEvent;
    public string messageName = "";

    /// <summary>Only an active, enabled button fires.</summary>
    public bool Press()
    {
        if (!this || !enabled || !gameObject.activeInHierarchy)
            return false;
        if (ButtonPressedEvent != null)
            ButtonPressedEvent(this);
        return true;
    }
}

public class tk2dSprite : Placeholder
{
    public Color color = Color.white;
    public int spriteId { get; private set; }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }
}

public class tk2dTextMesh : Placeholder
{
    public string text = "";
}

public class tk2dUIScrollbar : Placeholder
{
    public float Value;
}

public class tk2dUIScrollableArea : Placeholder
{
    public float ContentLength;
}
