/*
 * Sets an Image's sprite to the entry at the given index, leaving it unchanged when the index is
 * past the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseSourceImageComponent : MonoBehaviour
{
    public List<Sprite> SouceSpriteList;

    public void ChooseImageSourceSprite(Image souceImage, int targetIndex)
    {
        if (targetIndex >= SouceSpriteList.Count)
        {
            return;
        }
        souceImage.sprite = SouceSpriteList[targetIndex];
    }
}
