/*
 * Holds an item's sprite and computes its display sizes for the main slot, a spare slot and the
 * presenter, each fitted inside a fixed frame with the aspect ratio kept.
 */
using UnityEngine;
using TouchScript;

public class Item : MonoBehaviour, IInitialiazable
{
    public Vector2 mainSlotSize;    //To set use SetSize method
    public Vector2 spareSlotSize;   //To set use SetSize method
    public Vector2 presenterSize;   //To set use SetSize method

    Vector2 mainSlotBorders = new Vector2(115, 115);
    Vector2 spareSlotBorders = new Vector2(110, 110);
    Vector2 presenterBorders = new Vector2(725, 365);
    int maxSizeLenght = 115;

    public UISprite sprite { get; private set; }

    void IInitialiazable.Initialize()
    {
        sprite = GetComponent<UISprite>();
    }

    [ContextMenu("Set size")]
    public void SetSize()
    {
        sprite = GetComponent<UISprite>();

        // The padding is cleared on the atlas entry itself, not on this component.
        sprite.GetAtlasSprite().paddingBottom = 0;
        sprite.GetAtlasSprite().paddingLeft = 0;
        sprite.GetAtlasSprite().paddingRight = 0;
        sprite.GetAtlasSprite().paddingTop = 0;

        Vector2 imageSize = new Vector2(sprite.GetAtlasSprite().width, sprite.GetAtlasSprite().height);

        mainSlotSize = SetSizeIntoFrame(imageSize, mainSlotBorders);
        spareSlotSize = SetSizeIntoFrame(imageSize, spareSlotBorders);
        presenterSize = SetSizeIntoFrame(imageSize, presenterBorders);
    }

    /// <summary>
    /// Fills the frame along the relatively longer side, scales the other side and truncates to
    /// int; images smaller than the frame are enlarged. Example: fitting 200x100 into 115x115 gives
    /// ratios 2 and 1, so x = 115 and y = (int)(115 / 2) = 57.
    /// </summary>
    public Vector2 SetSizeIntoFrame(Vector2 imageSize, Vector2 frameSize)
    {
        float frameRatio = frameSize.x / frameSize.y;
        float imageRatio = imageSize.x / imageSize.y;

        int newX;
        int newY;

        if (imageRatio >= frameRatio)
        {
            newX = (int)frameSize.x;
            newY = (int)(newX / imageRatio);
        }
        else
        {
            newY = (int)frameSize.y;
            newX = (int)(newY * imageRatio);
        }

        return new Vector2(newX, newY);
    }
}
