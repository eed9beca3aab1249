using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    /// <summary>
    /// Color mode.
    /// </summary>
    public enum ColorMode
    {
        /// <summary>
        /// Multiply is 0, so an unset color mode is Multiply.
        /// </summary>
        Multiply,
        Fill,
        Add,
        Subtract,
    }

    /// <summary>
    /// Blur mode.
    /// </summary>
    public enum BlurMode
    {
        /// <summary>
        /// None is 0 here and in ToneMode and ShadowStyle, so an unset field of these types reads
        /// as None.
        /// </summary>
        None,
        FastBlur,
        MediumBlur,
        DetailBlur
    }

    /// <summary>
    /// Tone mode.
    /// </summary>
    public enum ToneMode
    {
        None,
        Grayscale,
        Sepia,
        Nega,
        Pixel,
        Mono,
        Cutoff,
        Hue,
    }

    /// <summary>
    /// Effect area.
    /// </summary>
    public enum EffectArea
    {
        /// <summary>
        /// RectTransform is 0 and is the default area.
        /// </summary>
        RectTransform,
        Fit,
        Character,
    }

    /// <summary>
    /// Shadow style.
    /// </summary>
    public enum ShadowStyle
    {
        None,
        Shadow,
        Outline,
        Outline8,
        Shadow3,
    }
}
