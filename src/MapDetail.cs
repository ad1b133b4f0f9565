/*
 * Shows a zoomed-in elevation texture built from a 4x4 block of 256-pixel height tiles around the
 * map's current grid cell, on a wrapping grid of 64 columns and 42 rows. isMapMoving turns the map
 * position into a cell and, when the map has stopped and the camera is zoomed in, starts
 * LoadDetail. LoadDetail fills the 1024x1024 World texture over several frames, reusing three rows
 * or columns when the new cell is one step from the drawn one. loadRequestReference is a timestamp
 * shared by both: each change of cell restamps it, and any running load that sees a newer stamp
 * stops without showing its result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MapDetail : MonoBehaviour {
	public Camera cameraRef;
	public MapMove mapMove;
	public Transform map;
	public MeshFilter Airspace00;
	public MeshFilter Airspace10;
	public MeshFilter Airspace01;
	public MeshFilter Airspace11;

	int quadro_x = 6;
	int quadro_y = 6;
	int old_quadroX = -100;
	int old_quadroY = -100;

	/// <summary>
	/// Cell whose blocks are fully in World; -100 marks none, and no wrapped cell can be next to
	/// it, so the next load rebuilds all 16 blocks.
	/// </summary>
	int textured_QuadroX = -100;
	int textured_QuadroY = -100;
	float loadRequestReference = 0;
	Texture2D World;
	Vector3 currentMapDelta;
	Vector3 newDetailMapDelta;

	public TextAsset emptyElevationMap;

	/// <summary>
	/// Tile cache keyed by resource path, trimmed to 12 entries after each load.
	/// </summary>
	Dictionary<string, TextAsset> assetCache = new Dictionary<string, TextAsset>();

	void Start () {
		if(!Master.isDetailedMapAvailable()) {
			GetComponent<Renderer>().enabled = false; 
			return;
        }
		GetComponent<Renderer>().enabled = true;
		// The texture stays hidden until the first completed load turns the renderer on.
		World = new Texture2D(1024, 1024, TextureFormat.RGB24, false);
		GetComponent<Renderer>().material.SetTexture("_MainTex", World);
		GetComponent<Renderer>().enabled = false;
		loadRequestReference = 0;
	}

	public void isMapMoving(bool isMoving) {
		if(!enabled) {
			return;
		}
			
		// Worked case: localPosition (0.125, 0) gives deltaf 2, so quadro_x = 64 - 32 - 4 = 28,
		// and quadro_y = 41 - 21 - 1 = 19.
		Vector3 delta = map.localPosition - new Vector3(0.125f,0,0);
		float deltaf = delta.x + 2f;
		if(deltaf < 0) {
			deltaf += 4;
        }
		quadro_x = 64-(int)(deltaf / 0.0625f) - 4;
		quadro_x %= 64;
		if(quadro_x < 0) {
			quadro_x += 64;
		}
		quadro_y = 41-(int)((delta.y + 1.3125f) / 0.0625f) - 1;
		if(quadro_y < 0) {
			quadro_y += 42;
		}
		if(quadro_x != old_quadroX || quadro_y != old_quadroY) {
			// Restamping here also happens while moving, which makes any load in progress stop at
			// its next check.
			loadRequestReference = Time.time;
			if(!isMoving && cameraRef.orthographicSize < 0.1f) {
				// For cell (28, 19) this offset is (-2/64, 0, -0.01).
				Vector3 move = new Vector3((quadro_x - 30) * 1f/64f, 
					(quadro_y - 19) * 1f/42f, -0.01f);
				if(map.localPosition.x > 1.9375f)
					move -= Vector3.right * 1f;
				if(map.localPosition.x < -2.0625f)
					move += Vector3.right * 1f;


				newDetailMapDelta = move;

				// The old cell is only recorded when a load starts, so a cell passed over while
				// moving or zoomed out is picked up again on the next call.
				old_quadroX = quadro_x;
				old_quadroY = quadro_y;
				if(Master.isDetailedMapAvailable())
					StartCoroutine(LoadDetail());
			}
			else if(cameraRef.orthographicSize >= 0.1f) {
				GetComponent<Renderer>().enabled = false;
			}
        }
	}

	IEnumerator LoadDetail() {
		// Copies taken so the checks below can tell whether a newer request has replaced this one.
		float reference = loadRequestReference;
		int request_quadroX = quadro_x;
		int request_quadroY = quadro_y;
		// Moving one row up keeps World rows 256 to 1023 shifted down, and only block row 3, tile
		// row request+3, is loaded.
		if(request_quadroX == textured_QuadroX && (request_quadroY == textured_QuadroY + 1 || request_quadroY == textured_QuadroY - 1)) {
			int y = 0;
			if(request_quadroY == textured_QuadroY + 1) {
				World.SetPixels(0,0,1024,768, World.GetPixels(0,256,1024,768));
				y = 3;
            }
			else {
				World.SetPixels(0,256,1024,768, World.GetPixels(0,0,1024,768));
				y = 0;
			}
			// Cleared before World is rewritten, so an aborted load leaves no cell marked as
			// drawn.
			textured_QuadroX = textured_QuadroY = -100;
			int ty = LerpQuadroY(request_quadroY + y);
			for(int x = 0; x < 4; x++) {
				// Yields once per block to spread decoding over frames.
				yield return null;
				if(reference != loadRequestReference)
					break;
				int tx = LerpQuadroX(request_quadroX + x);
				
				string key = string.Format("rworld/heights/heightdata_{0:00}_{1:00}", tx, ty);
				TextAsset asset;
				if(assetCache.ContainsKey(key)) {
					asset = assetCache[key];
				}
				else {
					// Tries the path with a TextAsset type filter, then with no filter and a cast;
					// a tile that neither finds becomes the empty elevation map, which is cached
					// too.
					ResourceRequest requestAsset = Resources.LoadAsync(key, typeof(TextAsset));
					yield return requestAsset;
					if(requestAsset.asset == null) {
						ResourceRequest request = Resources.LoadAsync(string.Format("rworld/heights/{0}", string.Format("heightdata_{0:00}_{1:00}", tx, ty)));
						yield return request;
						asset = request == null ? null : request.asset as TextAsset;
					}
					else {
						asset = requestAsset.asset as TextAsset;
                    }
					if(asset == null)
						asset = emptyElevationMap;
					assetCache.Add(key, asset);
				}
				if(reference != loadRequestReference)
					break;
				WritePixel(asset, x, y);
			}
        }
		else if(request_quadroY == textured_QuadroY && (request_quadroX == textured_QuadroX + 1 || request_quadroX == textured_QuadroX - 1)) {
			int x = 0;
			if(request_quadroX == textured_QuadroX + 1) {
				World.SetPixels(0,0,768,1024, World.GetPixels(256,0,768,1024));
				x = 3;
            }
			else {
				World.SetPixels(256,0,768,1024, World.GetPixels(0,0,768,1024));
				x = 0;
			}
			textured_QuadroX = textured_QuadroY = -100;
			int tx = LerpQuadroX(request_quadroX + x);
			for(int y = 0; y < 4; y++) {
				yield return null;
				if(reference != loadRequestReference)
					break;
				int ty = LerpQuadroY(request_quadroY + y);
				
				string key = string.Format("rworld/heights/heightdata_{0:00}_{1:00}", tx, ty);
				TextAsset asset;
				if(assetCache.ContainsKey(key)) {
					asset = assetCache[key];
				}
				else {
					ResourceRequest requestAsset = Resources.LoadAsync(key, typeof(TextAsset));
					yield return requestAsset;
					if (requestAsset.asset == null)
					{
						ResourceRequest request = Resources.LoadAsync(string.Format("rworld/heights/{0}", string.Format("heightdata_{0:00}_{1:00}", tx, ty)));
						yield return request;
						asset = request == null ? null : request.asset as TextAsset;
					}
					else {
						asset = requestAsset.asset as TextAsset;
                    }
					if(asset == null)
						asset = emptyElevationMap;
					assetCache.Add(key, asset);
				}
				if(reference != loadRequestReference)
					break;
				WritePixel(asset, x, y);
			}
        }
		else {
			textured_QuadroX = textured_QuadroY = -100;
			for(int x = 0; x < 4; x++) {
				int tx = LerpQuadroX(request_quadroX + x);
				if(reference != loadRequestReference)
					break;
				for(int y = 0; y < 4; y++) {
					yield return null;
					if(reference != loadRequestReference)
						break;
					int ty = LerpQuadroY(request_quadroY + y);
					
					string key = string.Format("rworld/heights/heightdata_{0:00}_{1:00}", tx, ty);
					TextAsset asset;
					if(assetCache.ContainsKey(key)) {
						asset = assetCache[key];
					}
					else {
						ResourceRequest requestAsset = Resources.LoadAsync(key, typeof(TextAsset));
						yield return requestAsset;
						if (requestAsset.asset == null)
						{
							ResourceRequest request = Resources.LoadAsync(string.Format("rworld/heights/{0}", string.Format("heightdata_{0:00}_{1:00}", tx, ty)));
							yield return request;
							asset = request == null ? null : request.asset as TextAsset;
						}
						else {
							asset = requestAsset.asset as TextAsset;
                        }
						if(asset == null)
							asset = emptyElevationMap;
						assetCache.Add(key, asset);
					}
					if(reference != loadRequestReference)
						break;
					WritePixel(asset, x, y);
				}
				
			}
		}
		// Removes whichever entry enumerates last until 12 remain.
		while(assetCache.Count > 12) {
			assetCache.Remove(assetCache.ElementAt(assetCache.Count-1).Key);
		}
		yield return null;
		if(reference == loadRequestReference) {
			textured_QuadroX = quadro_x;
			textured_QuadroY = quadro_y;
			// Apply uploads the SetPixels changes; only a load that was not replaced records its
			// cell, shows itself when zoomed in and takes its new offset.
			World.Apply();
			if(cameraRef.orthographicSize < 0.1f) {
				GetComponent<Renderer>().enabled = true;
            }
			currentMapDelta = newDetailMapDelta;
			transform.localPosition = currentMapDelta;
			yield return null;
		}
	}

	/// <summary>
	/// Wraps once, so inputs from -64 to 127 are valid; 62 + 3 = 65 gives 1.
	/// </summary>
	int LerpQuadroX(int tx) {
		if(tx < 0)
			tx += 64;
		
		if(tx > 63)
			tx -= 64;
		return tx;
	}
	
	/// <summary>
	/// Same single wrap for the 42 rows; 40 + 3 = 43 gives 1.
	/// </summary>
	int LerpQuadroY(int ty) {
		if(ty < 0)
			ty += 42;
		if(ty > 41)
			ty -= 42;
		return ty;
	}

	/// <summary>
	/// Decodes the tile image into a scratch texture and copies it into block (blockX, blockY); the
	/// copy assumes a 256x256 image, and the scratch texture is destroyed each time.
	/// </summary>
	void WritePixel(TextAsset asset, int blockX, int blockY) {
		Texture2D TempTex = new Texture2D(256,256, TextureFormat.RGB24, false);
		TempTex.LoadImage(asset.bytes);
		World.SetPixels(256 * blockX, 256 * blockY, 256, 256, TempTex.GetPixels());
		Destroy(TempTex);
	}

}
