/*
 * Plays a sprite sequence as a camera-facing billboard by writing straight to a material. Each
 * Update advances the frame, feeds billboard axes sized from the sprite, and switches texture and
 * UV rectangle only when the frame index changes. OnDisable restores the texture and UVs saved in
 * Awake.
 */
using UnityEngine;

public class SpriteMaterialUpdate : MonoBehaviour
{
	public Material spriteMaterial = null;
	public Sprite[] sprite = null;

	public float speed = 30;
	public float scale = 0.5f;

	private float frame = 0;

	private int index = -1;
	private int billboardDir = -1;
	private int billboardUp = -1;

	private Texture textureBackup;
	private Vector2 offsetBackup;
	private Vector2 scaleBackup;

	void Awake()
	{
		billboardDir = Shader.PropertyToID("_BillboardDir");
		billboardUp = Shader.PropertyToID("_BillboardUp");

		textureBackup = spriteMaterial.mainTexture;
		offsetBackup = spriteMaterial.mainTextureOffset;
		scaleBackup = spriteMaterial.mainTextureScale;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 cameraRight = CameraManager.Instance.transform.right;

		// Advances by speed frames per second and wraps at the sprite count. For example, with 10
		// sprites, speed 30 and a delta of 0.1, frame 9.5 becomes 2.5, giving index 2.
		frame = (frame + speed * Time.deltaTime) % this.sprite.Length;

		int frameIndex = Mathf.FloorToInt(frame) % this.sprite.Length;
		Sprite sprite = this.sprite[frameIndex];

		Vector2 size = sprite.bounds.size * scale;

		// Flattening camera right to the XZ plane keeps the billboard upright.
		spriteMaterial.SetVector(billboardDir, new Vector4(cameraRight.x, 0, cameraRight.z) * size.x);
		spriteMaterial.SetVector(billboardUp, new Vector4(0, 1, 0) * size.y);

		if (frameIndex != index)
		{
			Texture2D texture = sprite.texture;

			float width = (float)texture.width;
			float height = (float)texture.height;

			spriteMaterial.mainTexture = texture;
			spriteMaterial.mainTextureOffset = new Vector2(sprite.textureRect.x / width, sprite.textureRect.y / height);
			spriteMaterial.mainTextureScale = new Vector2(sprite.textureRect.width / width, sprite.textureRect.height / height);

			index = frameIndex;
		}
	}

	void OnDisable()
	{
		spriteMaterial.mainTexture = textureBackup;
		spriteMaterial.mainTextureOffset = offsetBackup;
		spriteMaterial.mainTextureScale = scaleBackup;
	}
}
