/*
 * Camera image effect that adds bloom in three stages. It copies bright pixels into a quarter-size
 * texture, blurs that copy horizontally and then vertically, and blends the result over the source
 * image. Each stage is a pass of BloomMaterial. Each temporary render texture is released once the
 * next stage has read it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class MobileBloom : MonoBehaviour
{
    public bool IsSupported;

    public Material BloomMaterial;

    public float Intensity = 0.3f;

    public float Threshhold = 0.6f;

    public float BlurWidth = 2.0f;

    void Awake()
    {
        // Disable if we don't support image effects
        this.IsSupported = SystemInfo.supportsImageEffects && SystemInfo.supportsRenderTextures && this.BloomMaterial.shader.isSupported;
    }

    // Postprocess the image
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!this.IsSupported)
        {
            // Disable the image effect if the shader can't
            // run on the users graphics card
            enabled = false;
            Graphics.Blit(source, destination);
            return;
        }

        // The w component divides intensity by (1 - threshold). For example, the defaults 0.3 and
        // 0.6 give 0.3 / 0.4 = 0.75.
        this.BloomMaterial.SetVector("_Parameter", new Vector4(0.0f, 0.0f, this.Threshhold, this.Intensity / (1.0f - this.Threshhold)));

        float invWidth = 1.0f / source.width;

        float invHeight = 1.0f / source.height;

        // Integer division: a 1920x1080 source gives a 480x270 working texture.
        int wrt = source.width / 4;

        int hgt = source.height / 4;

        // While downsampling, pass 1 samples four diagonal neighbours 1.5 source texels away.
        this.BloomMaterial.SetVector("_OffsetsA", new Vector4(1.5f * invWidth, 1.5f * invHeight,
            -1.5f * invWidth, 1.5f * invHeight));

        this.BloomMaterial.SetVector("_OffsetsB", new Vector4(-1.5f * invWidth, -1.5f * invHeight,
            1.5f * invWidth, -1.5f * invHeight));

        RenderTexture tmp1 = RenderTexture.GetTemporary(wrt, hgt, 0, source.format);

        Graphics.Blit(source, tmp1, this.BloomMaterial, 1);

        // One offset unit becomes 4 * BlurWidth source texels (8 with the default), to match the
        // quarter-size texture and widen the blur.
        invWidth *= 4.0f * this.BlurWidth;

        invHeight *= 4.0f * this.BlurWidth;

        this.BloomMaterial.SetVector("_OffsetsA", new Vector4(1.5f * invWidth, 0, -1.5f * invWidth, 0));

        this.BloomMaterial.SetVector("_OffsetsB", new Vector4(0.5f * invWidth, 0, -0.5f * invWidth, 0));

        RenderTexture tmp2 = RenderTexture.GetTemporary(wrt, hgt, 0, source.format);

        // Pass 2 with x-only offsets blurs horizontally into a second temporary, after which tmp1
        // is no longer needed.
        Graphics.Blit(tmp1, tmp2, this.BloomMaterial, 2);

        RenderTexture.ReleaseTemporary(tmp1);

        this.BloomMaterial.SetVector("_OffsetsA", new Vector4(0, 1.5f * invHeight, 0, -1.5f * invHeight));

        this.BloomMaterial.SetVector("_OffsetsB", new Vector4(0, 0.5f * invHeight, 0, -0.5f * invHeight));

        // A new temporary receives the vertical blur from the same pass 2, this time with y-only
        // offsets.
        tmp1 = RenderTexture.GetTemporary(wrt, hgt, 0, source.format);

        Graphics.Blit(tmp2, tmp1, this.BloomMaterial, 2);

        RenderTexture.ReleaseTemporary(tmp2);

        this.BloomMaterial.SetTexture("_Bloom", tmp1);

        // Pass 0 blends the untouched source with the blurred _Bloom texture, so tmp1 must stay
        // alive until this blit is done.
        Graphics.Blit(source, destination, this.BloomMaterial, 0);

        RenderTexture.ReleaseTemporary(tmp1);
    }
}
