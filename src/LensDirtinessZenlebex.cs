/*
 * Adds a bloom and lens-dirt effect to the camera image, and also runs in the editor. Each frame
 * OnRenderImage makes sure the material exists, then extracts bright areas with shader pass 0. It
 * halves that image four times and blurs it eight times with pass 1 at growing offsets. Shader
 * pass 2 then combines the source with the blurred bloom, the dirt texture and the tint colour.
 * The sceneColorsBloom flag picks both the shader keyword and the format of the intermediate
 * textures. An optional on-screen panel edits the settings live.
 */
using System;
using UnityEngine; 

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Lens Dirtiness")]
[RequireComponent(typeof(Camera))]
public class LensDirtinessZenlebex : MonoBehaviour
{

    /// <summary>
    /// Common options
    /// </summary>
    protected const string kShaderName = "Hidden/LensDirtinessZenlebex";

    public Color bloomColor = Color.white;
    /// <summary>
    /// Common options
    /// </summary>
    [Range(0.0f, 10.0f)]
    public float bloomSize = 3.0f;
    public Texture2D dirtinessTexture;
    [Range(0.0f, 10.0f)]
    public float dirtiness = 2f;
    [Range(0.0f, 10.0f)]
    public float gain = 1.0f;
    /// <summary>
    /// Colour bloom needs four channels (ARGB32); luminance-only bloom needs one, so the
    /// single-channel R8 keeps every intermediate texture smaller.
    /// </summary>
    protected RenderTextureFormat CurrentFormat
    {
        get
        {
            if (sceneColorsBloom)
            {
                return RenderTextureFormat.ARGB32;
            }
            else
            {
                return RenderTextureFormat.R8;
            }
        }
    }
    /// <summary>
    /// Created lazily by Configure and destroyed in OnDestroy; stays null when the shader cannot be
    /// found.
    /// </summary>
    private Material material;
    [SerializeField]
    protected bool sceneColorsBloom = false;
    private Shader shader;
    public bool showScreenControls = false;
    [Range(0.0f, 1.0f)]
    public float threshold = 0.7f;
    /// <summary>
    /// The setter updates the shader keywords only when the value actually changes; the OnGUI
    /// toggle goes through it so the material follows the panel.
    /// </summary>
    public bool SceneColorsBloom
    {
        get
        {
            return sceneColorsBloom;
        }
        set
        {
            if (sceneColorsBloom != value)
            {
                sceneColorsBloom = value;
                SetBloomColorKeyword();
            }
        }
    }
    /// <summary>
    /// Blurs into a new temporary texture with pass 1, releases the old one and points the caller's
    /// reference at the new one. The offset grows with screen width and iteration: bloomSize 3,
    /// width 1920, iteration 2 gives 3 * 1920 * 0.001 * 2 = 11.52.
    /// </summary>
    protected void Bloom(ref RenderTexture original, int iteration)
    {
        RenderTexture temp = RenderTexture.GetTemporary(original.width, original.height, 0, CurrentFormat);
        material.SetVector("_Offset", bloomSize * Screen.width * 0.001f * iteration * Vector4.one);
        Graphics.Blit(original, temp, material, 1);
        RenderTexture.ReleaseTemporary(original);
        original = temp;
    }
    /// <summary>
    /// Runs every frame but only does work while the shader or material is missing, so after the
    /// first success it returns at once.
    /// </summary>
    protected void Configure()
    {
        if (shader == null || material == null)
        {
            shader = Shader.Find(kShaderName);
            if (shader == null)
            {
                Debug.Log("#ERROR# LensDirtinessZenlebex Shader not found");
                // Without the shader the effect turns itself off and the camera renders plainly.
                enabled = false;
                return;
            }
            material = new Material(shader);
            //# Any cleaning should be done before disabling this flag or nuking the stuff.
            material.hideFlags = HideFlags.DontSave;
 
            // The keyword must be set once the material exists; before that SetBloomColorKeyword
            // returns without effect.
            SetBloomColorKeyword();
        }
    }
    /// <summary>
    /// Halves the size with integer division and swaps the caller's reference as Bloom does. Four
    /// calls on 1920x1080 give 960x540, 480x270, 240x135, then 120x67.
    /// </summary>
    protected void Downsample(ref RenderTexture original)
    {
        RenderTexture downsampled = RenderTexture.GetTemporary(original.width / 2, original.height / 2, 0, CurrentFormat);
        material.SetVector("_Offset", 0.25f * Vector4.one);
        Graphics.Blit(original, downsampled, material, 1);
        RenderTexture.ReleaseTemporary(original);
        original = downsampled;
    }
    /// <summary>
    /// Outside play mode Unity does not allow the deferred Destroy, so edit-mode teardown uses
    /// DestroyImmediate instead.
    /// </summary>
    protected void OnDestroy()
    {
        if (material == null)
        {
            return;
        }
        if (Application.isPlaying)
        {
            UnityEngine.Object.Destroy(material);
            return;
        }
        UnityEngine.Object.DestroyImmediate(material);
    }
    /// <summary>
    /// The sliders write the public fields directly, so values set here apply on the next rendered
    /// frame. The colour labels show each channel on a 0 to 255 scale, while the slider itself
    /// works on 0 to 1.
    /// </summary>
    void OnGUI()
    {
        if (showScreenControls)
        {
            float sliderX = 150f;
            GUI.Box(new Rect(15f, 15f, 250f, 200f), string.Empty);
            GUI.Label(new Rect(25f, 25f, 100f, 20f), "Gain= " + this.gain.ToString("0.0"));
            this.gain = GUI.HorizontalSlider(new Rect(sliderX, 30f, 100f, 20f), this.gain, 0f, 10f);
            GUI.Label(new Rect(25f, 45f, 100f, 20f), "Threshold= " + this.threshold.ToString("0.0"));
            this.threshold = GUI.HorizontalSlider(new Rect(sliderX, 50f, 100f, 20f), this.threshold, 0f, 10f);
            GUI.Label(new Rect(25f, 65f, 100f, 20f), "Bloom Size= " + this.bloomSize.ToString("0.0"));
            this.bloomSize = GUI.HorizontalSlider(new Rect(sliderX, 70f, 100f, 20f), this.bloomSize, 0f, 10f);
            GUI.Label(new Rect(25f, 85f, 100f, 20f), "Dirtiness= " + this.dirtiness.ToString("0.0"));
            this.dirtiness = GUI.HorizontalSlider(new Rect(sliderX, 90f, 100f, 20f), this.dirtiness, 0f, 10f);
            GUI.Label(new Rect(25f, 125f, 100f, 20f), "R= " + (this.bloomColor.r * 255f).ToString("0."));
            GUI.color = new Color(this.bloomColor.r, 0f, 0f);
            this.bloomColor.r = GUI.HorizontalSlider(new Rect(sliderX, 130f, 100f, 20f), this.bloomColor.r, 0f, 1f);
            GUI.color = Color.white;
            GUI.Label(new Rect(25f, 145f, 100f, 20f), "G= " + (this.bloomColor.g * 255f).ToString("0."));
            GUI.color = new Color(0f, this.bloomColor.g, 0f);
            this.bloomColor.g = GUI.HorizontalSlider(new Rect(sliderX, 150f, 100f, 20f), this.bloomColor.g, 0f, 1f);
            GUI.color = Color.white;
            GUI.Label(new Rect(25f, 165f, 100f, 20f), "B= " + (this.bloomColor.b * 255f).ToString("0."));
            GUI.color = new Color(0f, 0f, this.bloomColor.b);
            this.bloomColor.b = GUI.HorizontalSlider(new Rect(sliderX, 170f, 100f, 20f), this.bloomColor.b, 0f, 1f);
            GUI.color = Color.white;
            this.SceneColorsBloom = GUI.Toggle(new Rect(25f, 185f, 200f, 20f), this.SceneColorsBloom, "Scene colors bloom");
        }
    }
    protected void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Configure();
        // Still null only when the shader was not found; the image is then copied through
        // unchanged.
        if (material == null)
        {
            Graphics.Blit(source, destination);
            return;
        }
        //# Gain
        material.SetFloat("_Gain", gain);
      
        material.SetFloat("_Threshold", threshold);
        // Full-size first target in the current format; pass 0 keeps only what passes the
        // threshold, scaled by the gain.
        RenderTexture original = RenderTexture.GetTemporary(source.width, source.height, 0, CurrentFormat);
        //# Applying the Bloom Prefilter
        Graphics.Blit(source, original, material, 0);
        for (int i = 0; i < 4; i++)
        {
            Downsample(ref original);
        }
        // Iterations 1 to 8 widen the blur offset each time, so the bloom spreads further on the
        // small texture.
        for (int j = 1; j <= 8; j++)
        {
            Bloom(ref original, j);
        }
        // After the loops original holds the final blurred texture. It must stay allocated until
        // the composite Blit below has read it, so it is released only afterwards.
        material.SetTexture("_Bloom", original);
        //# Dirtiness
        material.SetFloat("_Dirtiness", dirtiness);
        material.SetColor("_BloomColor", bloomColor);
        material.SetTexture("_DirtinessTexture", dirtinessTexture);
        // Pass 2 reads the source plus the textures and values set above and writes the finished
        // image.
        Graphics.Blit(source, destination, material, 2);
        RenderTexture.ReleaseTemporary(original);
    }
    /// <summary>
    /// Exactly one of the two keywords is on at a time, matching sceneColorsBloom.
    /// </summary>
    protected void SetBloomColorKeyword()
    {
        if (material == null)
        {
            return;
        }
        if (sceneColorsBloom)
        {
            material.EnableKeyword("SCENE_COLOR_BLOOM");
            material.DisableKeyword("SCENE_LUMINANCE_BLOOM");
            return;
        }
        material.DisableKeyword("SCENE_COLOR_BLOOM");
        material.EnableKeyword("SCENE_LUMINANCE_BLOOM");
    }
}
