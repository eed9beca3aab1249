/*
 * Two glow types, Selective and Fullscreen, valued zero and one.
 */
using UnityEngine;
using UnityEngine.UI;
namespace MK.Glow
{

public enum GlowType
{
	Selective,
	Fullscreen,
}
}
