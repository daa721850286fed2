public enum ComponentToLOD
{
	LightFader,
	FadeShadows
}
