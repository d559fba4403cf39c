/*
 * Fourteen values numbered implicitly from zero, so OnClick is 0 and OnSelectFalse is 13.
 */
using UnityEngine;

namespace AnimationOrTween
{

[System.Serializable]
public enum Trigger
{
	OnClick,
	OnHover,
	OnPress,
	OnHoverTrue,
	OnHoverFalse,
	OnPressTrue,
	OnPressFalse,
	OnActivate,
	OnActivateTrue,
	OnActivateFalse,
	OnDoubleClick,
	OnSelect,
	OnSelectTrue,
	OnSelectFalse,
}
}
