/*
 * Plain holder for a downloadable content entry's text, product id, release date, asset bundle and
 * image.
 */
using System;
using UnityEngine;

public class DLCItem
{
	public string name;

	public string description;

	public string productId;

	public DateTime releaseDate;

	public string bundlePath;

	public AssetBundle bundle;

	public Texture2D image_tex;

	public string image_url = string.Empty;
}
