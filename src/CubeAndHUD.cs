/*
 * Each frame, places a UI text one world unit above this object by projecting through the camera
 * and converting to canvas space for a 1280x720 reference.
 */
using UnityEngine;
using UnityEngine.UI;


public class CubeAndHUD : MonoBehaviour
{
    public Camera m_cam;
    public Text m_tex;
	void Start ()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 posInScreen = m_cam.WorldToScreenPoint(gameObject.transform.position + Vector3.up);
        Vector2 posTrans = GameTools.PositionScreenSpaceToUguiSpace(new Vector2(posInScreen.x, posInScreen.y), new Vector2(1280, 720));
        m_tex.transform.localPosition = new Vector3(posTrans.x, posTrans.y, 0);
    }
}
