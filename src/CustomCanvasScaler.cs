/*
 * Recomputes CanvasScaler's scale-with-screen-size factor from the canvas pixel rect in camera
 * space, else the screen, or from a secondary target display's rendering size. It then applies the
 * standard match modes.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class CustomCanvasScaler : CanvasScaler
{
    Canvas mCanvas;
    const float kLogBase = 2;
    protected override void OnEnable()
    {
        // Cached before base.OnEnable, so it is set for any scaling pass that starts from there.
        mCanvas = GetComponent<Canvas>();
        base.OnEnable();
    }
    protected override void HandleScaleWithScreenSize()
    {
        Vector2 screenSize;
        if (mCanvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            screenSize = mCanvas.pixelRect.size;
        }
        else
        {
            screenSize = new Vector2(Screen.width, Screen.height);
        }

        int displayIndex = mCanvas.targetDisplay;
        // Display 0 keeps the size found above; only another existing display overrides it.
        if (displayIndex > 0 && displayIndex < Display.displays.Length)
        {
            Display display = Display.displays[displayIndex];
            screenSize = new Vector2(display.renderingWidth, display.renderingHeight);
        }

        float scaleFactor = 0;
        switch (m_ScreenMatchMode)
        {
            case ScreenMatchMode.MatchWidthOrHeight:
                {
                    var logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, kLogBase);
                    var logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, kLogBase);
                    // Blends in log2 space: with reference 1334x750, screen 2668x750 and match
                    // 0.5, logs 1 and 0 average to 0.5, giving a scale of about 1.41.
                    var logWeightedAverage = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
                    scaleFactor = Mathf.Pow(kLogBase, logWeightedAverage);
                    break;
                }
            case ScreenMatchMode.Expand:
                {
                    // Expand takes the smaller ratio so the whole reference fits; Shrink takes the
                    // larger one.
                    scaleFactor = Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                    break;
                }
            case ScreenMatchMode.Shrink:
                {
                    scaleFactor = Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                    break;
                }
        }

        SetScaleFactor(scaleFactor);
        SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
    }
}
