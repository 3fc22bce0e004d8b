/*
 * Letterboxes the camera on this object to a 750-unit-high design area whose width runs from 1334
 * to 1600, i.e. aspect ratios from about 1.7787 to 2.1333. Start sets the viewport once, and
 * RealWidth reports the matching design width.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraAdaper : MonoBehaviour
{
    public const float CANVAS_STANDARD_HEIGHT = 750f;
    public const float CANVAS_STANDARD_WIGHT = 1334;
    public const float CANVAS_STANDARD_MAX_WIGHT = 1600;

    private Camera mainCamera;


    public static float RealHeight
    {
        get
        {
            return CANVAS_STANDARD_HEIGHT;
        }
    }

    public static float RealWidth
    {
        get
        {
            if (Screen.width * 1f / Screen.height > 2.1333334f)
            {
                return CANVAS_STANDARD_MAX_WIGHT;
            }
            else if (Screen.width * 1f / Screen.height < 1.7786666f)
            {
                return CANVAS_STANDARD_WIGHT;
            }
            else
            {
                return Screen.width * 1f / Screen.height * CANVAS_STANDARD_HEIGHT;
            }
        }
    }

    void RefreshRect()
    {
        if (Screen.width * 1f / Screen.height < 1.7786666f)
        {
            // Narrower screens keep full width; e.g. 1024x768 gives 1024 / (1.024 * 1334) ≈ 0.75
            // of the height, centered from y 0.125.
            float with = Screen.width / ((Screen.height / CANVAS_STANDARD_HEIGHT) * CANVAS_STANDARD_WIGHT);
            mainCamera.rect = new Rect(0, (1 - with) / 2f, 1, with);
        }
        else if (Screen.width * 1f / Screen.height > 2.1333334f)
        {
            // Wider screens keep full height; e.g. 2400x1000 gives 1000 / (1.5 * 750) ≈ 0.89 of
            // the width, centered horizontally.
            float with = Screen.height / ((Screen.width / CANVAS_STANDARD_MAX_WIGHT) * CANVAS_STANDARD_HEIGHT);
            mainCamera.rect = new Rect((1 - with) / 2f, 0, with, 1);
        }
        else
        {
            mainCamera.rect = new Rect(0, 0, 1, 1);
        }
    }
    void Start()
    {
        this.mainCamera = this.GetComponent<Camera>();
        RefreshRect();
    }

    void Update()
    {

    }
}
