/*
 * Stores an optional value for each global render setting as an asset. RenderSettingsModifier
 * copies into RenderSettings only the entries whose IsUsed flag is set and leaves the rest at
 * their current values.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "RenderSettingsData", menuName = "Rendering/RenderSettingsData")]
public class RenderSettingsData : ScriptableObject
{
	/// <summary>
	/// Every field is created non-null, so the modifier can read IsUsed without a null check.
	/// </summary>
	public OptionalFloat HaloStrength = new OptionalFloat();
	public OptionalInt DefaultReflectionResolution = new OptionalInt();
	public OptionalDefaultReflectionMode DefaultReflectionMode = new OptionalDefaultReflectionMode();
	public OptionalInt ReflectionBounces = new OptionalInt();
	public OptionalFloat ReflectionIntensity = new OptionalFloat();
	public OptionalLight Sun = new OptionalLight();
	public OptionalMaterial Skybox = new OptionalMaterial();
	public OptionalColor SubtractiveShadowColor = new OptionalColor();
	public OptionalColor AmbientLight = new OptionalColor();
	public OptionalFloat AmbientIntensity = new OptionalFloat();
	public OptionalColor AmbientGroundColor = new OptionalColor();
	public OptionalColor AmbientEquatorColor = new OptionalColor();
	public OptionalColor AmbientSkyColor = new OptionalColor();
	public OptionalAmbientMode AmbientMode = new OptionalAmbientMode();
	public OptionalFloat FogDensity = new OptionalFloat();
	public OptionalColor FogColor = new OptionalColor();
	public OptionalFogMode FogMode = new OptionalFogMode();
	public OptionalFloat FogEndDistance = new OptionalFloat();
	public OptionalFloat FogStartDistance = new OptionalFloat();
	public OptionalBool Fog = new OptionalBool();
	public OptionalCubemap CustomReflection = new OptionalCubemap();
	public OptionalFloat FlareStrength = new OptionalFloat();
	public OptionalFloat FlareFadeSpeed = new OptionalFloat();
}
