// Stand-in for the XNA 3.1 graphics members that MonoGame (the XNA 4 API) no longer has.
// Each one hands on to MonoGame's own equivalent.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None, AlphaBlend, Additive }

    public enum SaveStateMode { None, SaveState }

    public static class Xna31Graphics
    {
        // XNA 3.1's AlphaBlend works on colours that are not premultiplied.
        static BlendState Blend(SpriteBlendMode blendMode)
        {
            switch (blendMode)
            {
                case SpriteBlendMode.None: return BlendState.Opaque;
                case SpriteBlendMode.Additive: return BlendState.Additive;
                default: return BlendState.NonPremultiplied;
            }
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, Blend(blendMode));
        }

        // MonoGame sets every state at Begin, so there is nothing to save.
        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, Blend(blendMode));
        }

        public static void SetRenderTarget(this GraphicsDevice device, int renderTargetIndex, RenderTarget2D renderTarget)
        {
            device.SetRenderTarget(renderTarget);
        }

        public static Texture2D GetTexture(this RenderTarget2D renderTarget)
        {
            return renderTarget;
        }

        public static void Begin(this Effect effect) { }

        public static void End(this Effect effect) { }

        public static void Begin(this EffectPass pass)
        {
            pass.Apply();
        }

        public static void End(this EffectPass pass) { }
    }
}
