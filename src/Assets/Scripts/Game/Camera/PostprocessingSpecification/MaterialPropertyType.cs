public enum MaterialPropertyType
{
	ColourRGB,
	Float
}
