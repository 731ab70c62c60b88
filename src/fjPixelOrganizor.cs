/*
 * Builds and edits a grid of sprite tiles and moves the camera over it. Every tile goes through
 * PlaceNewPixel, whether it comes from a mouse drag (Update raycasts a picking mesh), from saved
 * JSON hashes (Render, then drawList) or from a grid of numbers (LoadSpriteSomething, then
 * createSpriteWorld). PlaceNewPixel clones the spriteDisplay prefab chosen by toolType under a
 * container it creates on first use, and records the tile in the sprites dictionary by grid cell.
 * SaveLevel turns that dictionary back into JSON, and the wipe methods clear both the container
 * and the dictionary. The shared toolType and selectedId must be set before each placement, and
 * the FromId and FromHash helpers set them. LateUpdate pans the camera freely while isEditing is
 * set and otherwise follows the frog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class fjPixelOrganizor : MonoBehaviour
{
	/// <summary>
	/// Edge length of one grid cell in world units. Positions are divided by it to get grid keys,
	/// and grid coordinates are multiplied by it to get positions.
	/// </summary>
	public float worldScale = 1f;

	public Sprite spriteSheet;

	public Texture texture;

	public Vector2 scrolling;

	public SpriteRenderer spriteButton;

	public Transform spriteContainer;

	protected float maxLeft;

	protected float maxRight;

	/// <summary>
	/// Index into spriteList for the next tile placed; SetSelected and the FromId and FromHash
	/// helpers set it.
	/// </summary>
	protected int selectedId;

	public List<Sprite> spriteList;

	public fjDragSprites dragger;

	public Camera pickCamera;

	public Camera renderCam;

	public MeshCollider pickCollider;

	/// <summary>
	/// Block type of the next placement and index into spriteDisplay. Values 0 to 4 follow the Tool
	/// Window labels, and 4 erases instead of placing.
	/// </summary>
	public int toolType;

	public fjSpriteDisplay[] spriteDisplay;

	/// <summary>
	/// Placed tiles keyed by grid cell, the floor of position divided by worldScale. PlaceNewPixel
	/// creates it on first use, and it is what SaveLevel writes out.
	/// </summary>
	public Dictionary<Vector2, fjSpriteDefine> sprites;

	public float scrollSpeed = 0.5f;

	public TextAsset source;

	public int loadedretrolevel = -1;

	public string saveFolder = "_retro_profiles/levels/";

	public string spriteSomethingFolder = "_retro_profiles/spritesomething/";

	public string saveName = "level";

	public string retroname = "retro1";

	public bool loadDefaultLevel = true;

	public bool isEditing = true;

	public Transform frogTransform;

	public fjFrogData frogData;

	public bool deactivateUI = true;

	/// <summary>
	/// Smoothed look offset that followFrog adds to the frog position; it is kept between frames so
	/// the Lerp can ease toward the stick target.
	/// </summary>
	public Vector3 cameraDisplacement = new Vector3(0f, 0f, 0f);

	public virtual void init()
	{
	}

	/// <summary>
	/// MakeSpriteList is empty in this class, so spriteList keeps its assigned contents unless a
	/// subclass overrides it.
	/// </summary>
	public virtual void GetSprites()
	{
		MakeSpriteList(spriteSheet, texture);
	}

	/// <summary>
	/// The sprite list must be ready before DrawSpriteSelection builds palette buttons from it.
	/// </summary>
	public virtual void SetForEditing()
	{
		GetSprites();
		DrawSpriteSelection();
		isEditing = true;
		BodyMovementManager.GetInstance().FreezeObjects();
	}

	public virtual void OnGUI()
	{
		if (deactivateUI)
		{
			return;
		}
		if (isEditing)
		{
			Rect screenRect = new Rect(50f, 30f, 220f, 200f);
			// The two windows need distinct ids (0 and 1), or IMGUI treats them as one window.
			GUI.Window(0, screenRect, (int windowId) => PixelWindowGUI(), "Edit Window");
			Rect toolRect = new Rect(Screen.width - 150, 30f, 100f, 200f);
			GUI.Window(1, toolRect, (int windowId) => ToolWindowGUI(), "Tool Window");
		}
		else if (GUILayout.Button("Edit"))
		{
			isEditing = true;
			BodyMovementManager.GetInstance().FreezeObjects();
			DenyMovement();
		}
	}

	public virtual void ToolWindowGUI()
	{
		// The selected index becomes toolType, so the label order must match the spriteDisplay
		// prefab order and the erase value 4 in PlaceNewPixel.
		string[] toolStrings = new string[5] { "solid", "body", "pass_front", "pass_back", "erase" };
		toolType = GUILayout.SelectionGrid(toolType, toolStrings, 1);
	}

	public virtual void DenyMovement()
	{
	}

	public virtual void AllowMovement()
	{
	}

	public virtual void PixelWindowGUI()
	{
		scrolling = GUILayout.BeginScrollView(scrolling);
		if (GUILayout.Button("Play"))
		{
			BodyMovementManager.GetInstance().UnFreezeObjects();
			AllowMovement();
			isEditing = false;
		}
		saveName = GUILayout.TextField(saveName, 20);
		if (GUILayout.Button("SaveLevel"))
		{
			string levelJson = SaveLevel();
			// The file is written under the Resources folder, so Render can load it again by
			// saveFolder plus the name, without the .txt extension.
			string textName = Application.dataPath + "/Resources/" + saveFolder + saveName + ".txt";
			if (File.Exists(textName))
			{
				Debug.Log(textName + " already exists.");
				// An existing _template file is never overwritten; any other existing file is
				// deleted and written again.
				if (saveName == "_template")
				{
					return;
				}
				File.Delete(textName);
			}
			StreamWriter sw = File.CreateText(textName);
			sw.Write(levelJson);
			sw.Close();
		}
		if (GUILayout.Button("ClearLevel"))
		{
			WipeLevel();
		}
		if (GUILayout.Button("LoadSelected"))
		{
			LoadSelected();
		}
		// source must be assigned, because its name is read on every GUI pass.
		GUILayout.Label(source.name);
		GUILayout.EndScrollView();
	}

	public virtual void LoadSpriteSomething(string targetSpriteLevel)
	{
		string combined = spriteSomethingFolder + targetSpriteLevel;
		Debug.Log("loading " + combined);
		TextAsset ta = (TextAsset)Resources.Load(combined);
		string jsonString = ta.text;
		// Expects a JSON array of rows, each an array of numeric strings; an empty array places
		// nothing.
		ArrayList grid = (ArrayList)MiniJSON.jsonDecode(jsonString);
		if (grid.Count > 0)
		{
			createSpriteWorld(grid);
		}
	}

	/// <summary>
	/// Row i becomes y = 200 - i and column j becomes x = j, so the first row is the top. For
	/// example, cell "3" at row 2, column 5 lands at (5, 198) with sprite index 2. Cells that parse
	/// to 0 stay empty.
	/// </summary>
	public virtual void createSpriteWorld(ArrayList rows)
	{
		for (int i = 0; i < rows.Count; i++)
		{
			Debug.Log(rows[i]);
			ArrayList row = rows[i] as ArrayList;
			for (int j = 0; j < row.Count; j++)
			{
				string cell = (string)row[j];
				int intValue = UnityBuiltins.parseInt(cell);
				if (intValue != 0)
				{
					PlaceNewPixelFromId(j, 200 - i, intValue);
				}
			}
		}
	}

	public virtual void Render(string lName)
	{
		string loadName = saveFolder + lName;
		Debug.Log("loading " + loadName);
		TextAsset ta = (TextAsset)Resources.Load(loadName);
		// A name with no level file loads nothing.
		if (ta == null)
		{
			return;
		}
		string jsonString = ta.text;
		// Expects an object whose grid member is an array of tile hashes, the shape SaveLevel
		// writes.
		Hashtable wholeThing = (Hashtable)MiniJSON.jsonDecode(jsonString);
		ArrayList grid = wholeThing["grid"] as ArrayList;
		drawList(grid);
	}

	public virtual void LoadSelected()
	{
		Render(saveName);
	}

	/// <summary>
	/// Each element must be a Hashtable with x and y, and optionally b and id, which
	/// PlaceNewPixelFromHash reads.
	/// </summary>
	public virtual void drawList(ArrayList grid)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(grid);
		while (enumerator.MoveNext())
		{
			Hashtable hash = (Hashtable)enumerator.Current;
			PlaceNewPixelFromHash(hash);
			UnityRuntimeServices.Update(enumerator, hash);
		}
	}

	/// <summary>
	/// DestroyImmediate removes the container and every tile at once, even outside play mode. The
	/// next PlaceNewPixel then builds a new container.
	/// </summary>
	public virtual void WipeLevelImmediate()
	{
		if (spriteContainer != null)
		{
			UnityEngine.Object.DestroyImmediate(spriteContainer.gameObject);
		}
		if (sprites != null)
		{
			sprites.Clear();
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the container reads as null only from the
	/// next frame; the dictionary is emptied at once.
	/// </summary>
	public virtual void WipeLevel()
	{
		if (spriteContainer != null)
		{
			UnityEngine.Object.Destroy(spriteContainer.gameObject);
		}
		if (sprites != null)
		{
			sprites.Clear();
		}
	}

	/// <summary>
	/// Produces an object whose grid member holds one entry per occupied cell, each built by
	/// GetHash from that cell's grid key.
	/// </summary>
	public virtual string SaveLevel()
	{
		ArrayList lines = new ArrayList();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(sprites);
		while (enumerator.MoveNext())
		{
			KeyValuePair<Vector2, fjSpriteDefine> kv = (KeyValuePair<Vector2, fjSpriteDefine>)enumerator.Current;
			fjSpriteDefine spriteDefine = kv.Value;
			lines.Add(spriteDefine.GetHash(kv.Key));
		}
		Boo.Lang.Hash whole = new Boo.Lang.Hash();
		whole.Add("grid", lines);
		string json = MiniJSON.jsonEncode(whole);
		Debug.Log("out put" + json);
		return json;
	}

	/// <summary>
	/// Edit-mode camera for player 1: the left stick pans by scrollSpeed per frame and the right
	/// vertical axis zooms. In the editor, keyboard axes take over while the stick reads zero, and
	/// the mouse drives the right stick only while Right Shift is held.
	/// </summary>
	public virtual void UpdateCamerRect()
	{
		float hori = 0f;
		float vert = 0f;
		int i = 1;
		float hori2 = 0f;
		float vert2 = 0f;
		hori = fjButtonControls.GetInstance().GetAxis(i, fjPlayAxis.Horizontal);
		vert = 0f - fjButtonControls.GetInstance().GetAxis(i, fjPlayAxis.Vertical);
		hori2 = fjButtonControls.GetInstance().GetAxis(i, fjPlayAxis.RightHorizontal);
		vert2 = fjButtonControls.GetInstance().GetAxis(i, fjPlayAxis.RightVertical);
		if (Application.isEditor && hori == 0f && vert == 0f)
		{
			hori = Input.GetAxis("Horizontal");
			vert = Input.GetAxis("Vertical");
		}
		if (Application.isEditor && hori2 == 0f && vert2 == 0f && Input.GetKey(KeyCode.RightShift))
		{
			hori2 = Input.GetAxisRaw("Mouse Horizontal");
			vert2 = 0f - Input.GetAxisRaw("Mouse Vertical");
		}
		// Clamps zoom to 5 through 25. For example, size 24 with vert2 = 3 gives 27, which is held
		// at 25; size 6 with vert2 = -2 gives 4, which is raised to 5.
		renderCam.orthographicSize = ((renderCam.orthographicSize + vert2 >= 5f) ? ((!(renderCam.orthographicSize + vert2 <= 25f)) ? 25f : (renderCam.orthographicSize + vert2)) : 5f);
		renderCam.transform.position = renderCam.transform.position + new Vector3(hori * scrollSpeed, vert * scrollSpeed, 0f);
		// Position is clamped to between -200 and 200, first on x and then on y.
		float newX = ((renderCam.transform.position.x <= 200f) ? ((!(renderCam.transform.position.x >= -200f)) ? (-200f) : renderCam.transform.position.x) : 200f);
		Vector3 position = renderCam.transform.position;
		position.x = newX;
		renderCam.transform.position = position;
		float newY = ((renderCam.transform.position.y <= 200f) ? ((!(renderCam.transform.position.y >= -200f)) ? (-200f) : renderCam.transform.position.y) : 200f);
		Vector3 position2 = renderCam.transform.position;
		position2.y = newY;
		renderCam.transform.position = position2;
	}

	public virtual void followFrog()
	{
		// Does nothing without frogData. The focus transform is looked up once and then cached.
		if (!frogData)
		{
			return;
		}
		if (!frogTransform)
		{
			frogTransform = frogData.frog.cameraFocus.transform;
		}
		Vector3 lookOffset = new Vector3(0f, 0f, 0f);
		float hori = 0f;
		float vert = 0f;
		float hori2 = 0f;
		float vert2 = 0f;
		float scroll = 0f;
		// Without interaction, lookOffset stays zero and zoom is left unchanged, so the camera
		// eases back onto the frog.
		if (frogData.interactionEnabled)
		{
			int pNum = frogData.playerNum;
			hori = fjButtonControls.GetInstance().GetAxis(pNum, fjPlayAxis.Horizontal);
			vert = 0f - fjButtonControls.GetInstance().GetAxis(pNum, fjPlayAxis.Vertical);
			hori2 = fjButtonControls.GetInstance().GetAxis(pNum, fjPlayAxis.RightHorizontal);
			vert2 = 0f - fjButtonControls.GetInstance().GetAxis(pNum, fjPlayAxis.RightVertical);
			scroll = fjButtonControls.GetInstance().GetAxis(pNum, fjPlayAxis.Scroll);
			// In the editor, a zero right stick hands both sticks over to keyboard and mouse. The
			// mouse vertical value is not negated the way the stick value is.
			if (Application.isEditor && hori2 == 0f && vert2 == 0f)
			{
				hori = Input.GetAxis("Horizontal");
				vert = Input.GetAxis("Vertical");
				hori2 = Input.GetAxisRaw("Mouse Horizontal");
				vert2 = Input.GetAxisRaw("Mouse Vertical");
			}
			lookOffset = new Vector3(hori2 * 5f, vert2 * 5f, 0f);
			// Scroll sets zoom directly: scroll 1 gives size 11 and scroll 0 gives 16.
			renderCam.orthographicSize = 16f - scroll * 5f;
		}
		// Each frame the offset moves 10 * deltaTime of the way toward the target, about a sixth
		// of the way at 60 fps.
		cameraDisplacement = Vector3.Lerp(cameraDisplacement, lookOffset, 10f * Time.deltaTime);
		float newX = frogTransform.position.x + cameraDisplacement.x;
		Vector3 position = renderCam.transform.position;
		position.x = newX;
		renderCam.transform.position = position;
		// x follows the frog freely; y is kept at or above -4980.
		float newY = ((frogTransform.position.y + cameraDisplacement.y >= -4980f) ? (frogTransform.position.y + cameraDisplacement.y) : (-4980f));
		Vector3 position2 = renderCam.transform.position;
		position2.y = newY;
		renderCam.transform.position = position2;
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the camera uses this frame's frog position.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (!isEditing)
		{
			followFrog();
		}
		else
		{
			UpdateCamerRect();
		}
	}

	public virtual void Update()
	{
		if (!pickCamera)
		{
			return;
		}
		// Placement repeats on every frame the left button is held, so dragging paints. A miss, or
		// a hit beyond 100 units, places nothing.
		if (Input.GetMouseButton(0))
		{
			RaycastHit hit = default(RaycastHit);
			if (!pickCollider.Raycast(pickCamera.ScreenPointToRay(Input.mousePosition), out hit, 100f))
			{
				return;
			}
			// The hit's texture coordinate on the pick mesh (0 to 1) is used as a renderCam
			// viewport point. It becomes a position relative to this object and is then snapped to
			// a cell.
			Vector3 pix = ConvertToPixel(hit.textureCoord);
			pix = ScaleToUnit(pix);
			PlaceNewPixel(pix);
		}
	}

	/// <summary>
	/// Floors each axis, then rounds to the nearest multiple of worldScale. For example, with
	/// worldScale 2 and x 7.3: floor gives 7, 7 / 2 = 3.5, Round gives 4, so the result is 8. z is
	/// left unchanged.
	/// </summary>
	public virtual Vector3 ScaleToUnit(Vector3 worldPixel)
	{
		worldPixel.x = Mathf.Round(Mathf.Floor(worldPixel.x) / worldScale) * worldScale;
		worldPixel.y = Mathf.Round(Mathf.Floor(worldPixel.y) / worldScale) * worldScale;
		return worldPixel;
	}

	/// <summary>
	/// Grid values start at 1: value n selects spriteList[n - 1], while the switch still tests n
	/// itself. The listed values pick toolType 2, 1 or 5; every other value uses 0.
	/// </summary>
	public virtual void PlaceNewPixelFromId(int ax, int ay, int id)
	{
		id--;
		Vector2 texCoord = new Vector2(ax, ay);
		Vector3 wp = new Vector3(texCoord.x * worldScale, texCoord.y * worldScale, -5f);
		toolType = 0;
		switch (id + 1)
		{
		case 43:
		case 44:
		case 45:
		case 86:
		case 88:
		case 89:
		case 90:
		case 91:
		case 92:
		case 94:
		case 95:
		case 96:
		case 107:
		case 109:
		case 112:
		case 113:
		case 114:
		case 133:
		case 135:
		case 136:
			toolType = 2;
			break;
		case 129:
		case 131:
		case 132:
		case 106:
			toolType = 1;
			break;
		case 87:
		case 108:
			toolType = 5;
			break;
		}
		selectedId = id;
		PlaceNewPixel(wp);
	}

	public virtual void PlaceNewPixelFromHash(Hashtable _hash)
	{
		// x and y are grid coordinates; they are floored and then scaled by worldScale into world
		// space. A missing b or id becomes 0.
		Vector2 texCoord = new Vector2(Mathf.Floor(RuntimeServices.UnboxSingle(_hash["x"])), Mathf.Floor(RuntimeServices.UnboxSingle(_hash["y"])));
		Vector3 wp = new Vector3(texCoord.x * worldScale, texCoord.y * worldScale, -5f);
		toolType = RuntimeServices.UnboxInt32(_hash.ContainsKey("b") ? _hash["b"] : 0);
		selectedId = RuntimeServices.UnboxInt32(_hash.ContainsKey("id") ? _hash["id"] : 0);
		PlaceNewPixel(wp);
	}

	/// <summary>
	/// toolType and selectedId must be set first. The cell key is the floor of position divided by
	/// worldScale; for example, worldScale 1 and (3.7, 2.2) give the key (3, 2).
	/// </summary>
	public virtual void PlaceNewPixel(Vector3 worldPixel)
	{
		// The container copies this object's pose and parent, so destroying it removes every tile
		// in one call.
		if (!spriteContainer)
		{
			GameObject container = new GameObject("SpriteContainer");
			spriteContainer = container.transform;
			spriteContainer.position = transform.position;
			spriteContainer.rotation = transform.rotation;
			spriteContainer.parent = transform.parent;
		}
		Vector3 wp = new Vector3(Mathf.Floor(worldPixel.x), Mathf.Floor(worldPixel.y), 5f) + new Vector3(0f, worldScale * 0.5f, 0f);
		Vector2 texCoord = new Vector2(Mathf.Floor(worldPixel.x / worldScale), Mathf.Floor(worldPixel.y / worldScale));
		fjSpriteDefine spriteDefine = null;
		if (sprites == null)
		{
			sprites = new Dictionary<Vector2, fjSpriteDefine>();
		}
		// If the cell is occupied by the same block type, only the id and sprite change in place;
		// a different type gets a new tile object.
		if (sprites.ContainsKey(texCoord))
		{
			spriteDefine = sprites[texCoord];
			if (toolType == 4)
			{
				sprites.Remove(texCoord);
				spriteDefine.spriteDisplay.Destroy();
			}
			if (toolType == spriteDefine.blockType)
			{
				sprites[texCoord].id = selectedId;
				spriteDefine.spriteDisplay.spriteRenderer.sprite = spriteList[selectedId];
				return;
			}
			sprites.Remove(texCoord);
			spriteDefine.spriteDisplay.Destroy();
		}
		// Erase never creates a tile, whether or not the cell held one.
		if (toolType == 4)
		{
			return;
		}
		Vector3 wr = RoundVector(wp);
		Debug.Log(toolType);
		// toolType must be a valid spriteDisplay index. RoundVector floors the spot to whole units
		// before this object's position is added.
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(spriteDisplay[toolType].gameObject, wr + transform.position, spriteDisplay[toolType].transform.rotation);
		// The 1.01 factor makes each tile slightly larger than its cell, so neighbouring tiles
		// overlap.
		obj.transform.localScale = new Vector3(worldScale * 1.01f, worldScale * 1.01f, worldScale * 1.01f);
		obj.transform.parent = spriteContainer;
		fjSpriteDisplay fsd = obj.GetComponent<fjSpriteDisplay>();
		spriteDefine = new fjSpriteDefine();
		spriteDefine.spriteDisplay = fsd;
		spriteDefine.id = selectedId;
		spriteDefine.blockType = toolType;
		sprites.Add(texCoord, spriteDefine);
		// selectedId must be a valid index into spriteList.
		spriteDefine.spriteDisplay.spriteRenderer.sprite = spriteList[selectedId];
	}

	public virtual Vector3 RoundVector(Vector3 v)
	{
		return new Vector3(Mathf.Floor(v.x), Mathf.Floor(v.y), Mathf.Floor(v.z));
	}

	public virtual Vector3 ConvertToPixel(Vector2 texCoord)
	{
		// z = 5 is the distance from renderCam at which the viewport point is projected.
		return renderCam.ViewportToWorldPoint(new Vector3(texCoord.x, texCoord.y, 5f)) - transform.position;
	}

	public virtual void MakeSpriteList(Sprite sprite, Texture texture)
	{
	}

	public virtual void DrawSpriteSelection()
	{
		DrawSpriteList(spriteSheet, texture);
	}

	/// <summary>
	/// Clones spriteButton once for each non-null sprite, one unit apart along x. The template is
	/// then moved up one level in the hierarchy and one unit upward, and the dragger receives the
	/// button count c.
	/// </summary>
	public virtual void DrawSpriteList(Sprite sprite, Texture texture)
	{
		int c = 0;
		fjPixelOrganizor pixelOrg = gameObject.GetComponent<fjPixelOrganizor>();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(spriteList);
		while (enumerator.MoveNext())
		{
			Sprite sp = (Sprite)enumerator.Current;
			if (sp == null)
			{
				continue;
			}
			GameObject selectableSprite = (GameObject)UnityEngine.Object.Instantiate(spriteButton.gameObject, spriteButton.transform.position + new Vector3(c, 0f, 0f), spriteButton.transform.rotation);
			selectableSprite.transform.parent = spriteButton.transform.parent;
			fjSpriteSelector spriteSelector = selectableSprite.GetComponent<fjSpriteSelector>();
			// With null entries skipped, c can differ from the sprite's index in spriteList, so the
			// button keeps that index.
			spriteSelector.selectedId = spriteList.IndexOf(sp);
			spriteSelector.spriteRenderer.sprite = sp;
			spriteSelector.pixelOrganizor = pixelOrg;
			c++;
		}
		spriteButton.transform.parent = spriteButton.transform.parent.parent;
		float newY = spriteButton.transform.position.y + 1f;
		Vector3 position = spriteButton.transform.position;
		position.y = newY;
		spriteButton.transform.position = position;
		dragger.SetLimits(c, -c, c);
	}

	/// <summary>
	/// Palette buttons call this; it also shows the chosen sprite on the template button. id must
	/// be a valid index into spriteList.
	/// </summary>
	public virtual void SetSelected(int id)
	{
		selectedId = id;
		spriteButton.sprite = spriteList[id];
	}
}
