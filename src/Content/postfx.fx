// The post-process effect: the finished frame, sampled where a scrolling noise moves it, as far as
// the song's loudness (offset) allows, with red and blue pulled apart by split.
texture xTexture;
float xShift;
float offset;
float split;

sampler TextureSampler = sampler_state
{
    Texture = <xTexture>;
};

// The quad's corners are already in clip space.
void PassThroughVS(inout float4 position : POSITION0, inout float2 texCoord : TEXCOORD0)
{
}

// A smooth noise of -0.5 to 0.5 that scrolls as xShift goes from 0 to 1.
float Noise(float2 uv)
{
    return 0.25 * sin(uv.y * 40 + xShift * 6.2832) + 0.25 * sin(uv.x * 23 + uv.y * 17 - xShift * 12.5664);
}

float4 PerlinNoisePS(float2 texCoord : TEXCOORD0) : COLOR0
{
    float2 moved = texCoord + Noise(texCoord) * offset;
    float4 color = tex2D(TextureSampler, moved);
    color.r = tex2D(TextureSampler, moved + float2(split, 0)).r;
    color.b = tex2D(TextureSampler, moved - float2(split, 0)).b;
    return color;
}

technique PerlinNoise
{
    pass Pass0
    {
        VertexShader = compile vs_2_0 PassThroughVS();
        PixelShader = compile ps_2_0 PerlinNoisePS();
    }
}
