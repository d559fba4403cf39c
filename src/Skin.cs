/// <summary>
/// SelectSkin writes these integers to a file, so each number, including Unset as -1, must stay
/// fixed.
/// </summary>
[System.Serializable]
public enum Skin
{
	Unset = -1,
	Man1 = 0,
	Girl1 = 1,
	Frog = 2,
	Rabbit = 3,
	Fox = 4
}
