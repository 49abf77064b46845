/*
 * Turns an NGUI UITexture into a scratch-off card. Start builds two materials, a 128x128 render
 * texture cleared to black, and an orthographic camera on this object, then gives that texture to
 * the widget's mask material. While the widget is pressed, Update maps the pointer from the UI
 * camera into this camera's viewport and turns wiping on. In OnPreRender the fog material stamps
 * the brush at that point into the render texture, so strokes accumulate. With no UI camera at
 * Start, nothing is built, texMask stays null and Update returns at once.
 */
using Junfine.Debuger;
using UnityEngine;

//刮刮乐图片，一个透光mask
[RequireComponent(typeof(UITexture))]
public class RenderToTexture : MonoBehaviour
{
	private RenderTexture m_fogRTT;
	private Material m_fogMaterial;
	private Material m_maskMaterial;
	private Camera m_camera;
	private Camera mainUiCamera;
	
	private UITexture texMask;

	public float brushSize = 0.05f;

	private Vector2 center;
	private bool isWipe;

	private float scaleRatio = 1;
	
	public void Start()
	{
		mainUiCamera = UICamera.mainCamera;
		if (mainUiCamera == null)
		{
			Debuger.Log(string.Format("UiCamera can't be null, it will be nugi camera")); 
			return;
		}
		CreateMaterial();
		// The texture is cleared only here; later strokes draw over what is already there.
		CreateFogRTT(128, 128);
		CreateCamera();
		texMask = GetComponent<UITexture>();
		if (texMask != null)
		{
			texMask.material = m_maskMaterial;
			m_camera.pixelRect = new Rect(0, 0, texMask.width, texMask.height);
			// Orthographic size is half the visible height in world units. Example: a 200 pixel
			// widget under a lossy scale of 0.01 gives 200 × 0.5 × 0.01 = 1.
			float height = texMask.height * 0.5f * m_camera.transform.lossyScale.y;
			if (!Mathf.Approximately(m_camera.orthographicSize, height))
			{
				m_camera.orthographicSize = height;
			}

			// Brush size is scaled by the screen-to-widget width ratio. Example: 1280 over 640
			// gives 2, so 0.05 becomes 0.1; 1280 over 512 gives 2.5.
			scaleRatio = (float)mainUiCamera.pixelWidth / m_camera.pixelWidth;
		}
		
		m_maskMaterial.SetTexture("_Mask", m_fogRTT);
	}

	private void Update()
	{
		if (texMask == null
		    || mainUiCamera == null)
		{
			return;
		}
		
		if (UICamera.IsPressed(texMask.gameObject))
		{
			isWipe = true;
			var mousePosition = Input.mousePosition;
			mousePosition = mainUiCamera.ScreenToWorldPoint(mousePosition);
			var inputPos = m_camera.WorldToViewportPoint(mousePosition);
			center.x = inputPos.x;
			center.y = inputPos.y;

		}
		else
		{
			isWipe = false;
		}

	}

	// The texture and materials made in Start go with the card.
	private void OnDestroy()
	{
		Destroy(m_fogRTT);
		Destroy(m_fogMaterial);
		Destroy(m_maskMaterial);
	}

	private void CreateCamera()
	{
		if (m_camera == null)
		{
			m_camera = gameObject.AddComponent<Camera>();
			// A culling mask of 0 draws no scene objects; the camera still renders each frame,
			// which drives OnPreRender.
			m_camera.cullingMask = 0;
			m_camera.orthographic = true;

			m_camera.clearFlags = CameraClearFlags.SolidColor;
			m_camera.useOcclusionCulling = false;
			m_camera.nearClipPlane = -1f;
			m_camera.farClipPlane = 1f;
		}
	}

	private void CreateMaterial()
	{
		if (m_fogMaterial == null)
		{
			m_fogMaterial = new Material(Shader.Find("Custom/FogMask"));
		}
		if (m_maskMaterial == null)
		{
			m_maskMaterial = new Material(Shader.Find("Custom/UIMask"));
		}
	}

	private void CreateFogRTT(int w, int h)
	{
		if (m_fogRTT == null)
		{
			m_fogRTT = new RenderTexture(w, h, 0, RenderTextureFormat.ARGB32);
			m_fogRTT.wrapMode = TextureWrapMode.Clamp;
			m_fogRTT.name = "Fog Of RTT";
			m_fogRTT.antiAliasing = 1;
			ClearFogRTT();
		}
	}

	private void ClearFogRTT()
	{
		var cameraRT = RenderTexture.active;
		RenderTexture.active = m_fogRTT;
		GL.Clear(true, true, Color.black);
		RenderTexture.active = cameraRT;
	}

	private void OnPreRender()
	{
		if (isWipe && m_fogMaterial != null)
		{
			Vector4 posVector = Vector4.zero;
			posVector.x = center.x;
			posVector.y = center.y;
			posVector.z = brushSize * scaleRatio;
			posVector.w = 0.1f ;
			
			
			m_fogMaterial.SetVector("_ViewCenter", posVector);
			m_fogMaterial.SetFloat("_BufferAspect", m_camera.aspect);

			var cameraRT = RenderTexture.active;
			RenderTexture.active = m_fogRTT;
			// Neither color nor depth is cleared, so earlier strokes stay in the texture when the
			// blit draws the new one.
			GL.Clear(false, false, Color.black);
			Graphics.Blit(null, m_fogRTT, m_fogMaterial);
			RenderTexture.active = cameraRT;
		}
	}
}
