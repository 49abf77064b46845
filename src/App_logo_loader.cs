/*
 * Assigns the logo texture from the ResHolder resource to the attached UITexture at Awake, then
 * sizes the widget to match that texture.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(UITexture))]
public class App_logo_loader : MonoBehaviour {

    private UITexture m_UITexture;
	// Use this for initialization
	void Awake () {
        m_UITexture = this.GetComponent<UITexture>();
        if(m_UITexture)
        {
            m_UITexture.mainTexture = Resources.Load<ResHolder>("ResHolder")._App_Logo;
            m_UITexture.MakePixelPerfect();
        }
	}
	
	void Start () {
	
	}
    void Update()
    {
    }
}
