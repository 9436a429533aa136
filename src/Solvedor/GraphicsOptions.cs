/*
 * Enumerations for graphics options: bloom blending and HDR modes, lens flare style, tweak detail
 * level, and water quality valued from Low 0 to High 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ChartboostSDK;

namespace Solvedor
{
    public enum BloomScreenBlendMode { Screen = 0, Add = 1 };

    public enum HDRBloomMode { Auto = 0, On = 1, Off = 2 };

    public enum LensflareStyle34 { Ghosting = 0, Anamorphic = 1, Combined = 2 };

    public enum TweakMode34 { Basic = 0, Complex = 1 };

    public enum WaterQuality { High = 2, Medium = 1, Low = 0 };
}
