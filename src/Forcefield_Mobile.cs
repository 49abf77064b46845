/*
 * Draws fading hit marks on a shield material. Up to six hits are kept in a ring of Vector4 shader
 * properties, each holding a local-space position with an alpha in w. OnHit writes the next slot,
 * and Update fades every slot and pushes all six to the material each frame.
 */
using UnityEngine;

public class Forcefield_Mobile : MonoBehaviour {

Material mat;
MeshFilter mesh;

public GameObject shield;

int[] shaderPropsID;
Vector4[] shaderProps;
int interpolators = 6;
int curProp;

float curTime;
public float DecaySpeed = 2f;
public float ReactSpeed = 0.1f;

	void Start ()
	{
		mat = shield.GetComponent<Renderer>().material;
		mesh = shield.GetComponent<MeshFilter>();
		
		shaderPropsID = new int[interpolators];
		for(int i=0; i<interpolators; i++)
		{
		    shaderPropsID[i] = Shader.PropertyToID("_Pos_"+i.ToString());
		}
		shaderProps = new Vector4[interpolators];
	}


    [Header("Use OnCollisionEnter")]
    public bool CollisionEnter = false;
    void OnCollisionEnter(Collision collisionInfo)
    {
        if (CollisionEnter)
        {
            foreach (ContactPoint contact in collisionInfo.contacts)
            {
                OnHit(contact.point, 1);
            }
        }
    }


    public void OnHit(Vector3 hitPoint, float hitAlpha = 1f)
    {
        // Hits that come sooner than ReactSpeed seconds after the last recorded one are ignored,
        // so at 0.1 at most about ten marks are recorded per second.
        if (curTime >= ReactSpeed)
        {
            Vector4 hitpointAlpha = mesh.transform.InverseTransformPoint(hitPoint);
            hitpointAlpha.w = Mathf.Clamp(hitAlpha, 0f, 1f);
            shaderProps[curProp] = hitpointAlpha;
            curTime = 0;

            // Slots are reused round-robin, so a seventh hit overwrites the oldest mark.
            curProp++;
            if (curProp == interpolators)
            {
                curProp = 0;
            }
        }
    }

    void FadeMask()
    {
        for (int i = 0; i < interpolators; i++)
        {
            Vector4 target = shaderProps[i];
            target.w = 0f;
            // Each frame removes the fraction deltaTime*DecaySpeed of the remaining alpha: at 60
            // fps and speed 2 that is about 3.3%, so the mark fades roughly exponentially.
            shaderProps[i] = Vector4.Lerp(shaderProps[i], target, Time.deltaTime * DecaySpeed);
            mat.SetVector(shaderPropsID[i], shaderProps[i]);
        }
    }

    private void Update()
    {
        curTime += Time.deltaTime;
        FadeMask();
    }
}
