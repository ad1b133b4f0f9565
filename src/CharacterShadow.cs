using UnityEngine;

/// <summary>
/// Renders the target's layers from the sun's direction into a depth texture and projects it onto
/// nearby ground, only while the active aircraft is below 300 altitude.
/// </summary>
public class CharacterShadow : MonoBehaviour {
	
    /// <summary>
    /// The texture for the falloff of the shadow when it reaches the ground.
    /// </summary>
    public Texture2D FallOff;

    /// <summary>
    /// The target. This is the object that the shadow will be cast for
    /// </summary>
    public GameObject target;
	
	/// <summary>
	/// The casting distance. This defines the distance that the shadow will be cast (from character position)
	/// </summary>
	public float castingDistance=10.0f;
	
	/// <summary>
	/// The lightness. Controls the alpha of the shadow projector. Reduce this to make the shadow lighter in appearence
	/// </summary>
	public float lightness=0.3f;
	
	/// <summary>
	/// The texture size. This is the size of the target texture used to render the shadows
	/// </summary>
	public int textureSize=256;

    /// <summary>
    /// The shadow map. This is the render target used by the offscreen camera
    /// </summary>
    private RenderTexture shadowmap;

    /// <summary>
    /// The child object holding the shadow camera and projector
    /// </summary>
    private GameObject child;
    
	/// <summary>
	/// The material providing the replacement shader for the shadow camera
	/// </summary>
	public Material ShaderRef;

    /// <summary>
    /// The target layer. This is the only layer rendered by the 'shadow' camera
    /// </summary>
    private static int targetLayer = 8;
	
    /// <summary>
    /// Second layer added to the shadow camera's culling mask together with targetLayer.
    /// </summary>
    static int otherTargetLayer = 25;

    /// <summary>
    /// Backup the pixel light count
    /// </summary>
    private int savedPixelLightCount;
	
    /// <summary>
    /// The projector
    /// </summary>
    private Projector proj;

    /// <summary>
    /// The camera rendering the shadows
    /// </summary>
    private Camera childCamera;

    /// <summary>
    /// The camera cleaning up the backgroud
    /// </summary>
    private Camera clearCamera;

    /// <summary>
    /// The culling mask
    /// </summary>
    public LayerMask ignorelayers;

    public LayerMask ignorelayersOnCarrier;

    /// <summary>
    /// Internal variable used to cache a valid Material
    /// </summary>
    Material m_ProjectorMaterial;

    /// <summary>
    /// Accessor
    /// </summary>
    Material projectorMaterial {
        get {
            // Created lazily so the projector gets its own material; HideAndDontSave keeps it out
            // of the hierarchy and out of scene saves.
            if (m_ProjectorMaterial == null)
            {
                m_ProjectorMaterial = new Material(Shader.Find("cyvavan/ShadowProjector"));
                m_ProjectorMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_ProjectorMaterial;
        }
    }
	
    public float Size = 12;
	
    void Start() {

        // At quality level 1 the shadow map is halved, e.g. 256 becomes 128.
        if(QualitySet.GlobalLevel == 1)
        {
            textureSize = textureSize / 2;
        }

        // Without a target every position below would fail, so the component turns itself off once
        // here.
        if (!target) {
            Debug.Log("No target assigned! Disabling CharacterShadow script");
            enabled = false;
            return;
        }
		
		
        // create a new child object
        child = new GameObject("ChildCamProjector", typeof(Camera), typeof(Projector));
        // The camera only renders on demand from LateUpdate, so it stays disabled and never clears
        // by itself.
        childCamera = child.GetComponent<Camera>();
        childCamera.clearFlags = CameraClearFlags.Nothing;
        childCamera.useOcclusionCulling = false;
        childCamera.SetReplacementShader(ShaderRef.shader, null);
        // The 5% border stays unrendered inside the map, which with clamp wrapping keeps the
        // projected edge from smearing outward.
        childCamera.rect = new Rect(0.05f, 0.05f, 0.9f, 0.9f);
        childCamera.cullingMask = (1 << targetLayer) | (1 << otherTargetLayer);
		
		childCamera.orthographic = true;
        childCamera.orthographicSize = Size;


        // Projector and camera share one orthographic size so the rendered area matches the
        // projected area.
        childCamera.enabled = false;
        childCamera.depth = 10;
        childCamera.renderingPath = RenderingPath.VertexLit;

        // this camera will clear the background with a solid color before each shadowmap is rendered into the shadow map
        // it's quite common that a cleaning camera is not needed but say your target object is clearing with solid color and
        // the effect camera has the depth higher than the target object then you'll be in trouble without the cleaning camera
        clearCamera = gameObject.AddComponent<Camera>();
        // Renders nothing (culling mask 0) and only wipes the shared target to white before the
        // shadow camera draws.
        clearCamera.clearFlags = CameraClearFlags.SolidColor;
        clearCamera.backgroundColor = Color.white;
        clearCamera.useOcclusionCulling = false;
        clearCamera.cullingMask = 0;
        clearCamera.depth = 0;
        clearCamera.enabled = false;
        clearCamera.orthographic = true;

        proj = (Projector)child.GetComponent(typeof(Projector));
        proj.orthographic = true;
        proj.ignoreLayers = ignorelayers;

        proj.material = projectorMaterial;

        proj.orthographicSize = Size;
        proj.nearClipPlane = 1;
        // Shadows reach only castingDistance along the sun direction; anything farther gets none.
        proj.farClipPlane = castingDistance;


        // child setup
        child.transform.parent = transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
    }

    eAereoState lastAereoState = eAereoState.ATERRA;

    protected Vector3 lastAngle = Vector3.zero;
	
	private bool height = true;
	
    void LateUpdate() {
        bool needRender = false;

        // The first frame builds the shadow map here, with the sun's rotation and a position 50
        // units back from the target along the sun direction.
        if (!shadowmap)
        {
            transform.eulerAngles = TOD_Sky.Instance.Components.Light.transform.eulerAngles;
            transform.position = target.transform.position - (transform.forward * 50);

            // create a shadow map
            shadowmap = new RenderTexture(textureSize, textureSize, 16, RenderTextureFormat.Depth);

            shadowmap.wrapMode = TextureWrapMode.Clamp;
            shadowmap.isPowerOfTwo = true;

            // late adding the shadow map to the camera, 
            // if you add it before assigning the texture the first frame will be waisted by clearing the texture
            clearCamera.targetTexture = childCamera.targetTexture = shadowmap;
            needRender = true;
            proj = (Projector)child.GetComponent(typeof(Projector));
            proj.material.SetTexture("_ShadowTex", shadowmap);
            proj.material.SetTexture("_FalloffTex", FallOff);
            child.SetActive(false);
            // Toggling the child off and on makes the projector pick up the newly assigned
            // textures.
            child.SetActive(true);	// hack for getting Unity to refresh the actual projector/material and using the newly assigned textures
        }
        else if (Level.ActiveLevel.ActiveAircraft.Altitude < 300)
        {

            // Around the horizon (zenith 80 to 95) the shadow is pointed straight along this
            // object's parent axes at a fixed fade of 0.4 instead of following the sun.
            if (TOD_Sky.Instance.SunZenith >= 80 && TOD_Sky.Instance.SunZenith <= 95)
            {
                proj.material.SetFloat("_Fade", 0.4f);
                transform.localEulerAngles = Vector3.zero;
                transform.position = target.transform.position - (transform.forward * 50);
            }
            else if (TOD_Sky.Instance.SunZenith > 75 && TOD_Sky.Instance.SunZenith < 100)
            {
                // Fade ramps from 1 at zenith 75 down to 0.4 at zenith 80, and from 0.4 at 95 back
                // up to 1 at 100; e.g. zenith 77.5 gives 0.8.
                float fade = 1;
                if (TOD_Sky.Instance.SunZenith < 90)
                {
                    fade = 1 - ((TOD_Sky.Instance.SunZenith - 75) / 5) * 0.4f;
                }
                else
                {
                    fade = 1 - ((100 - TOD_Sky.Instance.SunZenith) / 5) * 0.4f;
                }

                proj.material.SetFloat("_Fade", fade);
                transform.eulerAngles = TOD_Sky.Instance.Components.Light.transform.eulerAngles;
                transform.position = target.transform.position - (transform.forward * 50);
            }
            else
            {
                proj.material.SetFloat("_Fade", 1);
                transform.eulerAngles = TOD_Sky.Instance.Components.Light.transform.eulerAngles;
                transform.position = target.transform.position - (transform.forward * 50);
            }


            // ignoreLayers is reapplied only when the aircraft state changes.
            if (lastAereoState != Level.ActiveLevel.ActiveAircraft.Stato)
            {
                lastAereoState = Level.ActiveLevel.ActiveAircraft.Stato;
                proj.ignoreLayers = ignorelayers;
            }

            proj.enabled = true;


            // Between 50 and 55 neither branch runs, so the map does not flip between sizes on
            // every frame near the threshold.
            if (Level.ActiveLevel.ActiveAircraft.Altitude < 50)
            {

                if (!height)
                {
                    height = true;

                    // create a shadow map, releasing the small one it replaces
                    if (shadowmap != null)
                        Destroy(shadowmap);
                    shadowmap = new RenderTexture(textureSize, textureSize, 16, RenderTextureFormat.Depth);
                    shadowmap.wrapMode = TextureWrapMode.Clamp;
                    shadowmap.isPowerOfTwo = true;

                    // late adding the shadow map to the camera, 
                    // if you add it before assigning the texture the first frame will be waisted by clearing the texture
                    clearCamera.targetTexture = childCamera.targetTexture = shadowmap;

                    proj.material.SetTexture("_ShadowTex", shadowmap);
                    needRender = true;

                    Debug.Log("Set shadowmap texture");
                }

            }
            else if (Level.ActiveLevel.ActiveAircraft.Altitude > 55)
            {

                // Above 55 a 64x64 map replaces the full-size one, since the shadow is small and
                // far away.
                if (height)
                {
                    height = false;

                    // create a shadow map, releasing the full-size one it replaces
                    if (shadowmap != null)
                        Destroy(shadowmap);
                    shadowmap = new RenderTexture(64, 64, 16, RenderTextureFormat.Depth);
                    shadowmap.wrapMode = TextureWrapMode.Clamp;
                    shadowmap.isPowerOfTwo = true;

                    // late adding the shadow map to the camera, 
                    // if you add it before assigning the texture the first frame will be waisted by clearing the texture
                    clearCamera.targetTexture = childCamera.targetTexture = shadowmap;

                    proj.material.SetTexture("_ShadowTex", shadowmap);
                    needRender = true;

                    Debug.Log("Set shadowmap texture");

                }

            }

            // Re-renders only when the sun-to-aircraft angle difference moves by more than 0.1
            // degrees or a new map was just created.
            if (Vector3.Distance(lastAngle, (transform.eulerAngles - target.transform.eulerAngles)) > 0.1f)
            {
                needRender = true;
            }

            if (needRender)
            {
                lastAngle = transform.eulerAngles - target.transform.eulerAngles;
                // Clear has to come first, otherwise the shadow camera would draw over the
                // previous frame's depth.
                clearCamera.Render();
                childCamera.Render();
            }
        }
        else
        {
            proj.enabled = false;
        }
    }

	void OnDisable() {
        // Nulling the reference makes the next LateUpdate after re-enabling rebuild the map from
        // scratch.
        Destroy(shadowmap);
        shadowmap = null;
    }
}
