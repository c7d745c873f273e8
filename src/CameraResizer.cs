/*
 * On a screen narrower than the reference aspect, resizes the orthographic camera so its
 * half-width equals cameraWidth, keeps the top edge fixed, and fits an attached BoxCollider2D to
 * the new view.
 */
using UnityEngine;

public class CameraResizer : MonoBehaviour
{
    public float aspectRatio = 16f / 9f; // FHD
    public float cameraWidth = 40f;

    private void Start()
    {
        var currentAspectRatio = (float)Screen.width / Screen.height;

        if (currentAspectRatio < aspectRatio)
        {
            var currentCameraWidth = GetComponent<Camera>().orthographicSize;
            var newCameraWidth = cameraWidth * Screen.height / Screen.width;
            var heightIncrease = currentCameraWidth - newCameraWidth;
            // This sets orthographicSize to cameraWidth*H/W; for example, 40 on a 1080x2160 screen
            // gives 80, and shifting by the same change keeps the top edge still.
            GetComponent<Camera>().orthographicSize -= heightIncrease;

            transform.Translate(0f, heightIncrease, 0f);

            if (GetComponent<BoxCollider2D>() != null)
            {
                float width = 2f * GetComponent<Camera>().orthographicSize * ((float)Screen.width / Screen.height);
                float height = 2f * GetComponent<Camera>().orthographicSize;

                GetComponent<BoxCollider2D>().size = new Vector2(width, height);
            }
        }
    }

    private void Update()
    {
    }
}
