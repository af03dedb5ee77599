using UnityEngine;

/// <summary>
/// Shows one sprite of its list on the SpriteRenderer of its object.
/// </summary>
public class SpriteController : MonoBehaviour
{
    public Sprite[] sprites;

    public void ChangeNum(int num)
    {
        GetComponent<SpriteRenderer>().sprite = sprites[num];
    }

    /// <summary>
    /// The list index of the sprite shown, or -1 when it is not one of the list.
    /// </summary>
    public int GetNowSpriteNum()
    {
        return System.Array.IndexOf(sprites, GetComponent<SpriteRenderer>().sprite);
    }
}
