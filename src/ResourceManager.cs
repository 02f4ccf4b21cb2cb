/*
 * Loads game resources (scenes, textures, models, sounds, animations, effects and text files) and
 * keeps downloaded asset bundles in a static cache with reference counts. Each Load* coroutine
 * calls LoadBundle, which either counts one more user of a cached entry or downloads the bundle
 * with WWW and stores it with a count of 1. The coroutine then takes the asset it needs and ends
 * with LoadDone, which releases that loading reference. Entries whose count drops below 1 are
 * unloaded by DrainPool once the cache holds more than a threshold. File names and paths are built
 * from the resource type, the platform and a screen-resolution suffix that is detected once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// MonoBehaviour whose static methods all run their coroutines on Instance, so one active object
/// with this component must exist before any of them is called.
/// </summary>
public class ResourceManager : MonoBehaviour 
{
	/// <summary>
	/// Placeholder shown on a target while its real texture is being loaded.
	/// </summary>
	public Texture loadingTexture;
	
	/// <summary>
	/// Selects the file-name pattern in GetFileName and forms half of each cache key, so one name
	/// can be cached once per type.
	/// </summary>
	public enum ResType
	{
		eTexture,
		eModel,
		eMap,
		eVFX,
		eMusic,
		eSFX,
		eSFXVoice,
		eSFXSkill,
		eTexturePNG,
		eAnimation,
		eCount
	}

	/// <summary>
	/// eCount means "not detected yet"; GetResolution runs DetectResolution on first use and
	/// replaces it.
	/// </summary>
	private static ResourceManager.Resolution resolution = Resolution.eCount;
	public enum Resolution
	{
		eVHD = 0,
		eHD = 1,
		eSD = 2,
		eCount = 3,
	}
	/// <summary>
	/// Suffixes indexed by Resolution and appended to texture, model and VFX file names and asset
	/// names.
	/// </summary>
	private static readonly string[] resolutions = { ".HD", ".HD", ".HD" };
	/// <summary>
	/// Divisors indexed by Resolution that shrink the texture LoadBundle allocates for PNG icons: 1
	/// for eVHD, 2 for eHD, 4 for eSD.
	/// </summary>
	private static readonly int[] resolutionsMax = { 1, 2, 4 };

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; every static entry point dereferences it.
	/// </summary>
	public static ResourceManager Instance = null;
	bool useBundels = false;
	bool accLoading = false;

	/// <summary>
	/// Cache of loaded bundles, keyed by name and type. BundleResouce is a struct, so every change
	/// must be read out, edited and written back.
	/// </summary>
	static Dictionary<BundleKey, BundleResouce> dlBundles = new Dictionary<BundleKey, BundleResouce>();
	
	/// <summary>
	/// Filled on the first bundlePath read and reused after that.
	/// </summary>
	private static string  _bundlePathCache = string.Empty;

	void Awake()
	{
		Instance = this;
		useBundels = true;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Frees every unreferenced cache entry (cache size 0), loads the map bundle, then the scene
	/// named lName + ".copy", either added to the open scene or replacing it.
	/// </summary>
	public static IEnumerator LoadLevel(string lName, bool additive)
	{
		yield return new WaitForEndOfFrame();
	
		yield return Instance.StartCoroutine(DrainPool(0));
		
	   
		yield return Instance.StartCoroutine(LoadBundle(lName, ResType.eMap));

		AsyncOperation asyc = null;
		if (additive)
		{
			asyc = Application.LoadLevelAdditiveAsync(lName + ".copy");
		}
		else
		{
			asyc = Application.LoadLevelAsync(lName + ".copy");
		}
		// Polls once per frame until the scene has finished loading, so the reference below is
		// taken only once the scene exists.
		while (!asyc.isDone)
		{
			yield return null;
		}
		if (MainGameUnity.instance != null)
			MainGameUnity.instance.AddRef(lName, ResType.eMap);
		else
			GameObject.Find("Main Camera").GetComponent<Camera>().AddRef(lName, ResType.eMap);
		// Gives back the reference LoadBundle took for the map.
		LoadDone(new BundleKey(lName, ResType.eMap));
	}

	// call this to unload scene
	public static void UnloadLevel()
	{
		// Both coroutines start together; the drain finishes at the end of this frame, while
		// EmptyScene loads a second later.
		Instance.StartCoroutine(unloadCoroutine());
		Instance.StartCoroutine(DrainPool(0));
	}
	static IEnumerator unloadCoroutine()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel("EmptyScene");
	}

	/// <summary>
	/// Waits two seconds plus a frame end so a scene change can finish, then frees every entry
	/// whose count is below 1.
	/// </summary>
	private static IEnumerator WaitAndDrain()
	{
		//wait for the scene change
		yield return new WaitForSeconds(2);
		yield return new WaitForEndOfFrame();
		//drain no longer used resource
		Instance.StartCoroutine(DrainPool(0));
	}
	
	public static void LoadTexture(NGUITexture _object, string bundlename)
	{
		Instance.StartCoroutine(Instance.LoadTextureCoroutine(_object, bundlename, false));
	}

	public static void LoadTexture(NGUITexture _object, string bundlename, bool async)
	{
		Instance.StartCoroutine(Instance.LoadTextureCoroutine(_object, bundlename, async));
	}

	public static void LoadTexture(MeshRenderer _object, string bundlename)
	{
		Instance.StartCoroutine(Instance.LoadTextureCoroutine(_object, bundlename));

	}
	
	/// <summary>
	/// With bundles, shows loadingTexture and waits until the widget is near the screen before
	/// loading. Bundles under 25000 downloaded bytes are read synchronously, larger ones
	/// asynchronously. Without bundles, the texture comes from a PNG file instead.
	/// </summary>
	IEnumerator LoadTextureCoroutine(NGUITexture _object, string bundlename, bool async)
	{
		if(useBundels)
		{
			if(_object != null) _object.mainTexture = loadingTexture;
			if (async) yield return null;
			
			// Checks once per frame; ends without loading if the widget is destroyed first.
			// Nothing has been loaded yet at that point, so no LoadDone is owed.
			do
			{
				yield return null;
				if(_object == null || _object.gameObject == null)yield break;
			}
			while(!ShouldBeLoad(_object.gameObject));
			yield return StartCoroutine(LoadBundle(bundlename, ResType.eTexture, async));
			BundleKey bk = new BundleKey(bundlename, ResType.eTexture);

			if(_object != null && dlBundles.ContainsKey(bk))
			{
				if (dlBundles[bk].size < 25000)
				{

					// The loaded texture is applied only while mainTexture is still set, so
					// clearing it during the load cancels the swap.
					if(_object.mainTexture != null)
					{

						_object.mainTexture = dlBundles[bk].bundle.Load(bundlename + GetResolution(),typeof(Texture)) as Texture;
						_object.AddRef(bundlename, ResType.eTexture);
					}
				}
				else
				{
					if(_object != null)
					{
						AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundlename + GetResolution(),typeof(Texture));
						while(request != null && !request.isDone)
						{
							yield return null;
						}

						if(_object != null && _object.mainTexture != null && request != null && request.asset != null)
						{
							_object.mainTexture = request.asset as Texture;
							_object.AddRef(bundlename, ResType.eTexture);					
						}
						yield return new WaitForEndOfFrame();
					}
				}
			}
			else
			{
				LogManager.Log_Warn("load texture failed! :" + bundlename);
			}

			// Called on success and on failure, because LoadBundle leaves the key in loadingBundle
			// and takes a reference either way.
			LoadDone(bk);
		}
		else
		{
			yield return new WaitForEndOfFrame();

			if(_object != null)
				_object.mainTexture = loadingTexture;

			if (async) yield return null;

			yield return StartCoroutine(LoadBundle(bundlename, ResType.eTexturePNG, async));
			BundleKey bk = new BundleKey(bundlename, ResType.eTexturePNG);

            if (_object != null && dlBundles.ContainsKey(bk))
            {
				_object.mainTexture = dlBundles[bk].texture;
				_object.AddRef(bundlename, ResType.eTexturePNG);
			}
			else
			{
				LogManager.Log_Warn("load texture failed! :" + bundlename);
			}

			LoadDone(bk);
		}
		yield return null;
	}

	/// <summary>
	/// PNG-only form of the widget loader: takes the Texture2D that LoadBundle decoded instead of
	/// reading an asset from a bundle.
	/// </summary>
	IEnumerator LoadTextureCoroutinePNG(NGUITexture _object, string bundlename, bool async)
	{
		if(useBundels)
		{
			_object.mainTexture = loadingTexture;

			if (async) yield return null;
			
			yield return StartCoroutine(LoadBundle(bundlename, ResType.eTexturePNG, async));
			BundleKey bk = new BundleKey(bundlename, ResType.eTexturePNG);
			
			if(_object != null && dlBundles.ContainsKey(bk))
			{
				_object.mainTexture = dlBundles[bk].texture;
				_object.AddRef(bundlename, ResType.eTexturePNG);

				Debug.LogWarning("tex: " + bundlename + " " + _object.mainTexture.width);
			}
			else
			{
				LogManager.Log_Warn("load texture failed! :" + bundlename);
			}

			LoadDone(bk);
		}
		else
		{
			yield return new WaitForEndOfFrame();
			
			if(_object != null)
			{
			}
		}
		yield return null;
	}

	/// <summary>
	/// Same flow for a mesh: puts the placeholder on the shared material, loads the bundle, then
	/// reads the texture asynchronously. Because the material is shared, every renderer using it
	/// shows the change.
	/// </summary>
	IEnumerator LoadTextureCoroutine(MeshRenderer _object, string bundlename)
	{
		_object.sharedMaterial.mainTexture = loadingTexture;
		yield return null;
		yield return StartCoroutine(LoadBundle(bundlename, ResType.eTexture));
		BundleKey bk = new BundleKey(bundlename, ResType.eTexture);
		
		if(dlBundles.ContainsKey(bk))
		{
			AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundlename + GetResolution(),typeof(Texture));
			while(!request.isDone)
			{
				yield return null;
			}

			if(_object != null)
			{
				_object.sharedMaterial.mainTexture = request.asset as Texture;
				if (_object.sharedMaterial.mainTexture == null)
				{
					Debug.LogError("Load texture failed: " + bundlename);
				}
				_object.AddRef(bundlename, ResType.eTexture);
			}
			

			
		}
		else
		{
			LogManager.Log_Warn("load texture failed! :" + bundlename);
		}

		// Waits until the end of the frame before releasing the loading reference.
		yield return new WaitForEndOfFrame();

		LoadDone(bk);
		yield return null;

	}

	// load a sub model from a bundle
	public static void LoadModel(string bundleName, AgentUnity agent)
	{
		Instance.StartCoroutine(Instance.LoadModelCoroutine(bundleName, agent));
	}

	// the true LoadModel routine
	protected IEnumerator LoadModelCoroutine(string bundleName, AgentUnity agent)
	{
		// An empty name ends the routine before LoadBundle, so no LoadDone is needed.
		if (string.IsNullOrEmpty(bundleName))
		{
			LogManager.Log_Warn("load model failed! Bundle name is empty!");
			yield break;
		}
		yield return null;
		Transform model = null;

		if (useBundels)
		{
			yield return StartCoroutine(LoadBundle(bundleName, ResType.eModel));
			BundleKey bk = new BundleKey(bundleName, ResType.eModel);

			if(dlBundles.ContainsKey(bk))
			{
				// The prefab inside a model bundle is named bundleName + ".copy".
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundleName + ".copy",typeof(GameObject));
				while(!request.isDone)
				{
					yield return null;
				}
				
				if(agent != null && request.asset != null)
				{
					model = (request.asset as GameObject).transform;	
					agent.AddRef(bundleName, ResType.eModel);
				}
				request = null;
			}
			yield return new WaitForEndOfFrame();


			LoadDone(bk);
		}
		else
		{
			// Without bundles, the prefab comes from ModelManager instead.
			model = ModelManager.Instance.GetModel(bundleName);
		}
		if (model != null && agent != null)
		{
            model = GameObject.Instantiate(model) as Transform;
			// The copy is placed 10000 units up before the animation clips are attached and the
			// agent receives it.
			model.localPosition = Vector3.up * 10000;
			
			// Picks the first animation group whose name appears after an underscore in the bundle
			// name, ignoring case. For example "Knight_Sword" matches group "sword" but not
			// "Knight".
			for(int i=0;i<GamePrefab.instance.AnimGroups.Length;i++)
			{
				if(bundleName.ToLower().Contains("_"+GamePrefab.instance.AnimGroups[i].GroupName.ToLower()))
				{
					yield return StartCoroutine(LoadAnimationCoroutine(GamePrefab.instance.AnimGroups[i].GroupName, model.gameObject));	
					break;
				}
			}

			if(agent != null)
				agent.SetModel(model);
		}
		else
		{
			LogManager.Log_Warn("load model failed! :" + bundleName);
		}
	}
	
	// load a sub model from a bundle
	public static void LoadModelInMain(string bundleName, ModelUI agent)
	{
		Instance.StartCoroutine(Instance.LoadModelCoroutineInMain(bundleName, agent));
	}
	
	// the true LoadModel routine
	protected IEnumerator LoadModelCoroutineInMain(string bundleName, ModelUI agent)
	{
		// Same loading flow as LoadModelCoroutine for a UI model. It also moves every renderer to
		// the agent's layer and changes shaders before InitModel receives the model.
		if (string.IsNullOrEmpty(bundleName))
		{
			LogManager.Log_Warn("load model failed! Bundle name is empty!");
			yield break;
		}
		yield return null;
		Transform model = null;
		
		if (useBundels)
		{
			yield return StartCoroutine(LoadBundle(bundleName, ResType.eModel));
			BundleKey bk = new BundleKey(bundleName, ResType.eModel);
			
			if(dlBundles.ContainsKey(bk))
			{
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundleName + ".copy",typeof(GameObject));
				while(!request.isDone)
				{
					yield return null;
				}
				
				if(agent != null && request.asset != null)
				{
					model = (request.asset as GameObject).transform;	

					agent.AddRef(bundleName, ResType.eModel);
				}
				request = null;
			}
			yield return new WaitForEndOfFrame();
			
			
			LoadDone(bk);
		}
		if (model != null && agent != null)
		{
			model = GameObject.Instantiate(model) as Transform;
			model.localPosition = Vector3.up * 10000;
            // Particle renderers get the layer change but keep their shaders.
            foreach (Renderer r in model.GetComponentsInChildren<Renderer>())
            {
                r.gameObject.layer = agent.transform.gameObject.layer;
                if (r is ParticleRenderer)
                {
                    continue;
                }

                if(r.renderer != null)
                {
                    for (int i = 0; i < r.renderer.materials.Length; i++)
                    {
                        // Any material not using one of the three listed shaders is switched to
                        // Self-Illumin/CutOut2Sided. Materials that use one of them are rebound to
                        // the shader of the same name returned by Shader.Find, when one is found.
                        if (r.renderer.materials[i].shader.name != "Self-Illumin/Transparent" && r.renderer.materials[i].shader.name != "Particles/AlphaBlend_SwiftPan" && r.renderer.materials[i].shader.name != "Self-Illumin/Diffuse")
                        {
                            r.renderer.materials[i].shader = Shader.Find("Self-Illumin/CutOut2Sided");
                        }
                        else if (Shader.Find(r.renderer.materials[i].shader.name) != null)
                        {
                            r.renderer.materials[i].shader = Shader.Find(r.renderer.materials[i].shader.name);
                        }
                    }
                }
			}
			model.gameObject.layer = agent.transform.gameObject.layer;
			for(int i=0;i<GamePrefab.instance.AnimGroups.Length;i++)
			{
				if(bundleName.ToLower().Contains("_"+GamePrefab.instance.AnimGroups[i].GroupName.ToLower()))
				{
					yield return StartCoroutine(LoadAnimationCoroutine(GamePrefab.instance.AnimGroups[i].GroupName, model.gameObject));	
					break;
				}
			}
			if(agent != null)
				agent.InitModel(model);
		}
		else
		{
			LogManager.Log_Warn("load model failed! :" + bundleName);
		}
	}
	
	private static void LoadModel(string modelName)
	{
		Instance.StartCoroutine(Instance.LoadModelCoroutine(modelName, null, Vector3.one*10000));
	}

	public static void LoadModel(string modelName, Transform holder)
	{
		Instance.StartCoroutine(Instance.LoadModelCoroutine(modelName, holder, Vector3.zero));
	}
	
	/// <summary>
	/// Creates a copy of the model at the holder's position and rotation, makes it a child of the
	/// holder, then sets its local position to offset and its scale to 1. Nothing is created when
	/// holder is null.
	/// </summary>
	protected IEnumerator LoadModelCoroutine(string modelName, Transform holder, Vector3 offset)
	{
		if (string.IsNullOrEmpty(modelName))
		{
			LogManager.Log_Warn("load model failed! Bundle name is empty!");
			yield break;
		}
		yield return null;
		Transform model = null;
		
		if (useBundels)
		{
			yield return StartCoroutine(LoadBundle(modelName, ResType.eModel));
			BundleKey bk = new BundleKey(modelName, ResType.eModel);
			
			if(dlBundles.ContainsKey(bk))
			{
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(modelName + ".copy",typeof(GameObject));
				
				while(!request.isDone)
				{
					yield return null;
				}
				
				if(holder != null)
				{
					model = (Instantiate(request.asset, holder.position, holder.rotation) as GameObject).transform;	
					model.parent = holder;
					model.localPosition = offset;
					model.localScale = Vector3.one;

					holder.AddRef(modelName, ResType.eModel);
				}
				request = null;
			}
			yield return new WaitForEndOfFrame();
			
			
			LoadDone(bk);
		}
	}
	
	// load a sound set for the agent
	public static void LoadSFX(AgentUnity agent, ResType sfxType)
	{
		// Only weapon and voice sound sets are accepted; other types return without starting a
		// coroutine.
		if (sfxType != ResType.eSFXVoice && sfxType != ResType.eSFX)
		{
			return;
		}
		Instance.StartCoroutine(Instance.LoadSFXRoutine(agent, sfxType));
	}

	public static void LoadSFXSkill(int skillID, AgentUnity agent)
	{
		Instance.StartCoroutine(Instance.LoadSFXSkillRoutine(skillID, agent));
	}
	
	protected IEnumerator LoadSFXRoutine(AgentUnity agent, ResType sfxType)
	{
		GameObject soundSet = null;

		// Fake agents get no sounds.
		if (agent.IsFake)
		{
			yield break;
		}
		// Finds the agent's model through its card, then picks the voice or weapon bundle name
		// from that model's data.
		ModelData data = DataManager.Instance.ModelData[DataManager.Instance.CardData[agent.Agent.cardId].ModelID];
		string bundleName = sfxType == ResType.eSFXVoice ? data.VOSoundBundle : data.WeaponSoundBundle;
		if (useBundels)
		{
			yield return StartCoroutine(LoadBundle(bundleName, sfxType));
			BundleKey bk = new BundleKey(bundleName, sfxType);
			
			if(dlBundles.ContainsKey(bk))
			{
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundleName,typeof(GameObject));
				
				while(!request.isDone)
				{
					yield return null;
				}
				
				if(agent != null)
				{
					soundSet = (Instantiate(request.asset, agent.transform.position, agent.transform.rotation) as GameObject);
					agent.transform.AddRef(bundleName, sfxType);
                }
                else
                {
                    // When the agent is gone after the load, the reference is released here,
                    // because yield break skips the later LoadDone.
                    LoadDone(bk);

                    yield break;
                }
			}
			yield return new WaitForEndOfFrame();
			LoadDone(bk);
		}
		
		if(agent != null && soundSet != null)
		{
			// The child is named "voSound" for voice sets and "sound" otherwise.
			soundSet.name = sfxType == ResType.eSFXVoice? "voSound" : "sound";
			soundSet.transform.parent = agent.transform;
			agent.VOSound = soundSet.GetComponent<SoundSet>();
		}
		else if(soundSet != null)
		{
			Destroy(soundSet);
			soundSet = null;
		}
	}

	protected IEnumerator LoadSFXSkillRoutine(int sID, AgentUnity agent)
	{
		GameObject soundSet = null;
		// Skill sound bundles are named by the skill id, e.g. 1203 becomes "1203", which
		// GetFileName turns into "1203_sfx.assetBundles".
		string bundleName = sID.ToString();
		
		Debug.Log("Skill SFX: " + sID);
		if (useBundels)
		{
			yield return StartCoroutine(LoadBundle(bundleName, ResType.eSFXSkill));
			BundleKey bk = new BundleKey(bundleName, ResType.eSFXSkill);
			
			if(dlBundles.ContainsKey(bk))
			{
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundleName, typeof(GameObject));
				
				while(!request.isDone)
				{
					yield return null;
				}
				
				
				// Created far away (10000 on each axis), then moved to the agent's origin once it
				// is parented. The audio is stopped first so it does not play when created.
				soundSet = (Instantiate(request.asset, Vector3.one * 10000, Quaternion.identity) as GameObject);
				if (soundSet != null)
				{
					AudioSource aus = soundSet.audio;
					aus.Stop();
					soundSet.transform.parent = agent.transform;
					soundSet.transform.localPosition = Vector3.zero;
					agent.SkillSound = aus;
					
					agent.AddRef(bundleName, ResType.eSFXSkill);
				}
			}
			yield return new WaitForEndOfFrame();
			LoadDone(bk);
		}
	}
	
	// load a music clip by name
	public static void LoadMusic(string bundleName)
	{
		Instance.StartCoroutine(Instance.LoadMusicCoroutine(bundleName));
	}
	
	protected IEnumerator LoadMusicCoroutine(string bundleName)
	{

		if (useBundels)
		{
			yield return StartCoroutine(LoadBundle(bundleName, ResType.eMusic));
			BundleKey bk = new BundleKey(bundleName, ResType.eMusic);
			
			if(dlBundles.ContainsKey(bk))
			{
				// The clip is loaded into the bundle; this routine keeps no reference to it.
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundleName,typeof(AudioClip));
				while(!request.isDone)
				{
					yield return null;
				}
			}
			yield return new WaitForEndOfFrame();
			LoadDone(bk);
		}
	}
	
	public static void LoadAnimation(string bundleName, GameObject obj)
	{
		Instance.StartCoroutine(Instance.LoadAnimationCoroutine(bundleName, obj));
	}
	
	// the LoadAnimation routine
	protected IEnumerator LoadAnimationCoroutine(string bundleName, GameObject obj)
	{


		if (useBundels)
		{
			yield return StartCoroutine(LoadBundle(bundleName, ResType.eAnimation));
			BundleKey bk = new BundleKey(bundleName, ResType.eAnimation);
			
			if(dlBundles.ContainsKey(bk))
			{
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundleName,typeof(GameObject));
				while(!request.isDone)
				{
					yield return null;
				}
				
				// Needs an Animation component on the target. The group prefab is attached as a
				// child named bundleName, and each non-null clip is added under its own name,
				// replacing any clip already stored under that name.
				if(obj != null && obj.animation != null)
				{
					
					GameObject go = Instantiate(request.asset, obj.transform.position, obj.transform.rotation) as GameObject;
					go.transform.parent = obj.transform;
					go.name = bundleName;
					obj.transform.AddRef(bundleName, ResType.eAnimation);
					AnimationGroup AnimGroup = go.GetComponent<AnimationGroup>();
					for(int i=0;i<AnimGroup.clips.Length;i++)
					{
						if(AnimGroup.clips[i] != null)
						{
							obj.animation.AddClip(AnimGroup.clips[i], AnimGroup.clips[i].name);
						}
					}
				}
				request = null;
			}
			yield return new WaitForEndOfFrame();
			LoadDone(bk);
		}
	}

	public IEnumerator LoadVFX()
	{
		if (useBundels)
		{
			// All effects come from this one fixed bundle, whose prefab has the same name.
			string bundlename = "VFXResources";
			yield return StartCoroutine(LoadBundle(bundlename, ResType.eVFX));
			BundleKey bk = new BundleKey(bundlename, ResType.eVFX);
			
			
			if(dlBundles.ContainsKey(bk))
			{
				AssetBundleRequest request = dlBundles[bk].bundle.LoadAsync(bundlename,typeof(GameObject));
				while(!request.isDone)
				{
					yield return null;
				}
				Transform t = (Instantiate(request.asset) as GameObject).transform;
				t.AddRef(bundlename, ResType.eVFX);
			}
			else
			{
				LogManager.Log_Warn("load vfx failed! :" + bundlename);
			}
			yield return new WaitForEndOfFrame();
			LoadDone(bk);
		}
		yield break;
	}
	
	public static IEnumerator WarmUpFX()
	{
		// Returns without doing anything; the lists are never read.
		List<int> sks = new List<int>();
		List<int> mons = new List<int>();

		yield break;
	}

	// load a text file and split it to lines
	public static string[] LoadText(string fileName)
	{
		// Same as the other overload, with the checksum thrown away.
		int code = 0;
		return LoadText(fileName, ref code);
	}

	/// <summary>
	/// Reads the patched copy from PatchManager.patchPath when one exists, otherwise the Resources
	/// text asset. hashCode gets the CRC32 of the text's UTF-8 bytes. On failure it returns null
	/// and leaves hashCode unchanged.
	/// </summary>
	public static string[] LoadText(string fileName, ref int hashCode)
	{
		string[] lines = null;
		
		if (PatchManager.IsPatched(fileName+".txt"))
		{
			LogManager.Log_Warn("File is patched: " + fileName);
		
			TextReader trd = null;
			try
			{
				trd = new StreamReader(PatchManager.patchPath + fileName + ".txt");
				string temp = trd.ReadToEnd();
				
				hashCode = CRC32.GetCRC32(Encoding.UTF8.GetBytes(temp));
				// Splitting on both characters and dropping empty parts also drops blank lines.
				// For example "a\r\n\r\nb" gives ["a","b"].
				lines = temp.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			}
			catch (System.Exception e)
			{
				LogManager.Log_Error("Failed to load file: "+ fileName + "\n" + e.Message);
				LogManager.Log_Error(e.StackTrace);
			}
			finally
			{
				if (trd != null)
					trd.Close();
			}
		}
		else
		{
			TextAsset file = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
			if (file != null)
			{
				byte[] buff = Encoding.UTF8.GetBytes(file.text);
				hashCode = CRC32.GetCRC32(buff);
				lines = file.text.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
				// The asset is released once its lines have been copied out.
				Resources.UnloadAsset(file);
			}
			else
			{
				LogManager.Log_Error("Failed to load file: " + fileName);
			}
		}

		return lines;
	}

	/// <summary>
	/// Adds one user to a cached entry. A missing entry is only logged, so this must follow a
	/// successful LoadBundle for the same name and type.
	/// </summary>
	public static void RefIncrease(string resName, ResType resType)
	{	
		BundleKey bk = new BundleKey(resName, resType);
		if(dlBundles.ContainsKey(bk))
		{
			BundleResouce r = dlBundles[bk];
			r.refCount += 1;
			dlBundles[bk] = r;
		}
		else
		{
			LogManager.Log_Error("Ref increase failed! " + resName);
		}
	}
	
	public static void RefDecrease(string resName, ResType resType)
	{
		ReleaseBundle(resName, resType);
	}

	public static string bundlePath
	{
		get {
			if(string.IsNullOrEmpty(_bundlePathCache)) {
				if( Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
					_bundlePathCache = Application.dataPath + "/AssetBundles/";
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer) {
					_bundlePathCache = "file://" + Application.dataPath + "/Raw/";
				}
				else if(Application.platform == RuntimePlatform.Android) {
					_bundlePathCache =  "jar:file://" + GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath()) + "!/";


				}
				else {
					_bundlePathCache = "file://" + Application.dataPath + "/../AssetBundlesMobile/Data/";
				}
			}
			return _bundlePathCache;
		}
	}

	static void DetectResolution()
	{
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			resolution = Resolution.eVHD;
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			// Falls back to 200 dpi when the device reports 0. The diagonal in inches then decides
			// the tier. For example 1280x800 at 160 dpi gives about 9.4 in, so eVHD; 800x480 at
			// 240 dpi gives about 3.9 in, so eHD.
			float dpi = Screen.dpi > 0 ? Screen.dpi : 200;
			float screenSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / dpi;
			Debug.LogError("device size: " + screenSize);
			
			if(Screen.width > 1000 && screenSize > 5)
			{
				resolution = Resolution.eVHD;
			}
			else if(Screen.width > 500)
			{
				resolution = Resolution.eHD;
			}
			else
			{
				resolution = Resolution.eSD;
			}

		}
		else
		{
			resolution = Resolution.eVHD;
		}

	}

	public static string GetPath(string bundleName, ResType resType)
	{
		string path = string.Empty;
		string filename = GetFileName(bundleName, resType);
		if(PatchManager.IsPatched(filename))
		{
			path = string.Format("file://{0}{1}",PatchManager.patchPath, filename);
		}
		else
		{
            path = bundlePath + filename;
		}
        if (resType == ResType.eTexturePNG)
        {
            path = "file://" + filename;
        }
		return path;
	}

	/// <summary>
	/// Appends a suffix for each type, e.g. eModel "hero" gives "hero" + GetResolution() +
	/// ".assetBundles". For PNGs it searches four icon folders in a fixed order; when none has the
	/// file, the bare name is returned.
	/// </summary>
	public static string GetFileName(string bundleName, ResType resType)
	{
		string filename = bundleName;
		
		switch(resType)
		{
		case ResType.eTexture:
			filename += GetResolution() + "_icon.assetBundles";
			break;
		case ResType.eTexturePNG:
            if (System.IO.File.Exists(Application.dataPath + "/IconBundle/Re/"+bundleName + ".png"))
            {
                filename = Application.dataPath + "/IconBundle/Re/" + bundleName + ".png";
            }
            else if (System.IO.File.Exists (Application.dataPath + "/IconBundle/Re/Other/"+bundleName + ".png"))
            {
                filename = Application.dataPath + "/IconBundle/Re/Other/" + bundleName + ".png";
            }
            else if (System.IO.File.Exists (Application.dataPath + "/IconBundle/Re/SmallCard/"+bundleName + ".png"))
            {
                filename = Application.dataPath + "/IconBundle/Re/SmallCard/" + bundleName + ".png";
            }
            else if (System.IO.File.Exists (Application.dataPath + "/IconBundle/Re/BigCard/"+bundleName + ".png"))
            {
                filename = Application.dataPath + "/IconBundle/Re/BigCard/" + bundleName + ".png";
            }
			break;
		case ResType.eModel:
			filename += GetResolution() + ".assetBundles";
			break;
		case ResType.eVFX:
			filename += ".prefab" + GetResolution() + ".assetBundles";
			break;
		case ResType.eMap:
			filename += ".unity3d";
			break;
		case ResType.eMusic:
			filename += ".ogg";
			break;
		case ResType.eSFX:
		case ResType.eSFXSkill:
			filename += "_sfx.assetBundles";
			break;
		case ResType.eSFXVoice:
			filename += "_sfxv.assetBundles";
			break;
		case ResType.eAnimation:
			filename += "_anim.assetBundles";
			break;
		}	
		
		return filename;
	}

	/// <summary>
	/// Returns the suffix for the detected resolution, running detection on the first call.
	/// </summary>
	public static string GetResolution()
	{
		if(resolution == Resolution.eCount)
		{
			DetectResolution();
		}
		return resolutions[(int)resolution];
	}

    /// <summary>
    /// Number of LoadBundle calls in progress; isLoadingBundle is true while it is above 0.
    /// </summary>
    static int isLoadingBundleCount = 0;
    public static bool isLoadingBundle
    {
        get
        {
            if (isLoadingBundleCount>0)
            {
                return true;
            }
            return false;
        }
        private set
        {
            // Setting true adds one and setting false removes one. Setting false at 0 only logs an
            // error, so the count never goes negative.
            if (value == true)
            {
                isLoadingBundleCount++;
            }
            else if (isLoadingBundleCount > 0)
            {
                isLoadingBundleCount--;
            }
            else
            {
                Debug.LogError("Error in releasing isLoadingBundleCount!");
            }
        }
    }

	/// <summary>
	/// Takes one reference on a cached entry, or downloads and caches the bundle. The key stays in
	/// loadingBundle after a load, so the caller must call LoadDone even when the download fails.
	/// </summary>
	public static IEnumerator LoadBundle(string bundleName, ResType resType, bool async = false)
	{
        isLoadingBundle = true;
		// Waits while DrainPool runs, so an entry cannot be removed between the lookup and the
		// count change.
		while(isDraining)
		{
			yield return null;
		}
		BundleKey bk = new BundleKey(bundleName, resType);
		
		if(dlBundles.ContainsKey(bk))
		{
			BundleResouce r = dlBundles[bk];
			r.refCount += 1;
			dlBundles[bk] = r;
		}
		else
		{
            // Waits while the same key is being loaded by another coroutine, and in async mode
            // until fewer than 3 loads are in flight.
            while (isDraining || loadingBundle.Contains(bk) || (async && loadingBundle.Count >= 3))//wait for the download queue..
			{
				yield return null;
			}
			loadingBundle.Add(bk);

			// Checked again after waiting, because another coroutine may have finished loading
			// this key in the meantime.
			if(dlBundles.ContainsKey(bk))
			{
				BundleResouce r = dlBundles[bk];
				r.refCount += 1;
				dlBundles[bk] = r;
                isLoadingBundle = false;
				yield break;
			}

			WWW w = new WWW(GetPath(bundleName, resType));
			
			yield return w;
			if(w.error == null)
			{
				BundleResouce r = new BundleResouce();
				
				if(resType != ResType.eTexturePNG)
				{
					r.bundle = w.assetBundle;
				}
				else
				{
					// Reads the image's width and height as two 32-bit integers at byte offsets 0
					// and 4. The larger side is rounded up to a size tier, then divided by the
					// resolution divisor. For example, 600x400 gives 1024, which becomes 512 on
					// eHD.
					int width = BitConverter.ToInt32(w.bytes, 0);
					int height = BitConverter.ToInt32(w.bytes, 4);
					int side = width > height ? width : height;

					if(side > 1300)
						side = 2048;
					else if(side > 512)
						side = 1024;
					else if(side > 256)
						side = 512;
					else if(side > 128)
						side = 256;
					else if(side > 64)
						side = 128;
					else if(side > 32)
						side = 64;
					else
						side = 32;

					GetResolution();//make sure its inited
					side /= resolutionsMax[(int)resolution];



					r.texture = new Texture2D (side,side);

					yield return null;
                    // Downloads over 75000 bytes wait a random 0.05 to 0.15 seconds before
                    // decoding.
                    if (w.size > 75000)
                    {
                        yield return new WaitForSeconds(UnityEngine.Random.RandomRange(0.05f,0.15f));
					}
					   
					r.texture.LoadImage(w.bytes);
				}
				r.size = w.size;
				// A new entry starts with one user, the caller.
				r.refCount = 1;

				dlBundles[bk] = r;
			}
			else
			{
				// On error nothing is cached, so the caller's ContainsKey check fails and its
				// LoadDone finds no entry to release.
				LogManager.Log_Warn("Error loading resouces: " + w.error + "\n" + GetPath(bundleName, resType));
			}

			w.Dispose();
			w = null;
		}

        isLoadingBundle = false;
	}

	/// <summary>
	/// Keys currently held by a loader. Added in LoadBundle and removed in LoadDone; DrainPool
	/// skips these keys and other loaders of the same key wait on them.
	/// </summary>
	static List<BundleKey> loadingBundle = new List<BundleKey>();

	/// <summary>
	/// Ends one load: frees the key for other loaders and drops the reference LoadBundle took.
	/// </summary>
	public static void LoadDone(BundleKey bk)
	{
		if(loadingBundle.Contains(bk))
			loadingBundle.Remove(bk);

		RefDecrease(bk.name, bk.type);
	}



	/// <summary>
	/// Missing keys are ignored. When the count falls below 1 and Instance is active, a drain
	/// starts that only unloads when more than 8 entries are cached.
	/// </summary>
	public static void ReleaseBundle(string bundleName, ResType type)
	{
		BundleKey bk = new BundleKey(bundleName, type);
		if(dlBundles.ContainsKey(bk))
		{
			BundleResouce r = dlBundles[bk];
			r.refCount -= 1;
			dlBundles[bk] = r;
			if(r.refCount < 1 && Instance && Instance.gameObject.active)
			{
					Instance.StartCoroutine(DrainPool(8));
			}
		}
	}

	private static bool isDraining = false;
	/// <summary>
	/// Runs at most one drain at a time; a call made during a drain returns at once. When the cache
	/// holds more than cacheSize entries, every unused entry that is not being loaded is removed,
	/// not just enough to reach that size. For example, with 10 entries and 3 unused, all 3 go and
	/// 7 remain.
	/// </summary>
	private static IEnumerator DrainPool(int cacheSize)
	{
		if(isDraining)
		{
			yield break;
		}
		isDraining = true;
		
		yield return new WaitForEndOfFrame();
		
		if(dlBundles.Count > cacheSize)
		{
			List<BundleKey> keys = new List<BundleKey>(dlBundles.Keys);
			for(int i = 0; i < keys.Count; i ++)
			{
				if(loadingBundle.Contains(keys[i]))
					continue;
				
				if(dlBundles[keys[i]].refCount < 1)
				{
					BundleResouce r = dlBundles[keys[i]];
					if(r.bundle != null)
					{
						// Unload(true) also destroys the objects already loaded from the bundle.
						r.bundle.Unload(true);
						r.bundle = null;
					}
					if(r.texture != null)
					{
						r.texture = null;
					}
					dlBundles.Remove(keys[i]);
				}
			}
		}
		
		isDraining = false;
	}

	/// <summary>
	/// True when the object's screen position is within 1.1 times the screen width and height on
	/// each axis, checked by absolute value. On a 1024-wide screen, x must lie between -1126.4 and
	/// 1126.4.
	/// </summary>
	private bool ShouldBeLoad(GameObject obj)
	{
		Vector3 pos = CameraTool.uiCamera.cachedCamera.WorldToScreenPoint(obj.transform.position);
        if (Mathf.Abs(pos.x) < Screen.width * 1.1f && Mathf.Abs(pos.y) < Screen.height * 1.1f)
        {
            return true;
        }
        
		return false;
	}

	
	#region hash
	/// <summary>
	/// Struct with the default field-by-field equality, used both as the dictionary key and in
	/// loadingBundle.Contains.
	/// </summary>
	public struct BundleKey
	{
		public string name;
		public ResType type;
		public BundleKey(string _name, ResType _type)
		{
			name = _name;
			type = _type;
		}
	}
	
	/// <summary>
	/// Holds either a bundle or a decoded PNG texture, the downloaded size in bytes and the number
	/// of current users.
	/// </summary>
	public struct BundleResouce
	{
		public AssetBundle bundle;
		public Texture2D texture;
		public int size;
		public int refCount;
	}
	#endregion
}
