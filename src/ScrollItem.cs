/*
 * Drives one tile of an endlessly scrolling 3D picker: the tile's card number is mapped onto the
 * list of dress parts, accessories, colors, patterns or detail maps named by
 * GlobalVariables.partToRefresh, and the matching entry is shown as a mesh on the tile's model or
 * as a color or texture on its background. Setting MyCurrentCardNum runs ReturnLengthOfList,
 * HideScrollItem, ClearScrollItem and then PrepareThumb. PrepareThumb calls one Set method, which
 * stores the entry in a single field and selects the tile when the entry matches what
 * GlobalVariables.dress already uses. OnScrollItemClick later reads whichever field is set and
 * writes that choice into GlobalVariables.dress or the current accessory, building a new Pattern
 * for color, detail and pattern choices. Saved designs take a separate path through SetSaveItem,
 * OnLoadClick and RemoveSavedDesign.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ScrollItem : MonoBehaviour 
{
	/// <summary>
	/// The part, color, material and accessory fields hold the list entry this tile shows; after
	/// the MyCurrentCardNum setter runs, at most one of them is set, and OnScrollItemClick picks
	/// its action from which one that is.
	/// </summary>
	private DressBottom dressBottom;
	private DressTop dressTop;
	private Belt belt;
	private Sleeve leftSleeve;
	private Sleeve rightSleeve;
	/// <summary>
	/// Unlike the fields around it, this is a separate instance made in Start and filled by
	/// SetPattern; ClearScrollItem empties its textures but does not null it, so it is null only
	/// before Start.
	/// </summary>
	private Pattern pattern;
	private MaterialColor redColor;
	private MaterialColor greenColor;
	private MaterialColor blueColor;
	private DressMaterial dressMaterial;
	private Ribbon ribbon;
	private Rhinestone rhinestone;
	private DressParts currentModel;
	private SaveItem saveItem;

	/// <summary>
	/// Position in the active list, computed by the MyCurrentCardNum setter and read by
	/// PrepareThumb; it stays -1 only when the active list is empty.
	/// </summary>
	private int index;
	private AccessoriesMenager accessoriesMenagerScript;
	private MenuMenager menuMenagerScript;
	private ScrollMenager scrollMenagerSctipt;

	/// <summary>
	/// Writing this field directly skips the refresh that the MyCurrentCardNum property setter
	/// performs.
	/// </summary>
	public int myCurrentCardNum = -1;
	private Color specColorToReset;
	private float smoothnessToReset;
	private int spriteSize;
	
	public void Awake()
	{
		// The scene must contain ScriptsHolder and 3DScroll with a ScrollHolder child;
		// GameObject.Find returns null otherwise and the GetComponent call that follows throws.
		menuMenagerScript = GameObject.Find ("ScriptsHolder").GetComponent<MenuMenager>();
		scrollMenagerSctipt = GameObject.Find ("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>();
		accessoriesMenagerScript = GameObject.Find ("ScriptsHolder").GetComponent<AccessoriesMenager>();
		specColorToReset = Color.black;
		smoothnessToReset = 0.5f;
	}

	public void Start()
	{
		// Until Start runs this field is null, so SetPattern and the pattern branch of
		// OnScrollItemClick need Start to have run first.
		pattern = new Pattern();
	}

	public int MyCurrentCardNum 
	{
		get
		{
			return myCurrentCardNum;
		}
		set
		{
			myCurrentCardNum = value;
			index = -1;
			int numberOfThumbs = 0;

			//Prvo dohvati info koliko ima itema u aktivnoj listi
			//i na osnovu tog broja rasporedi koji objekat iz liste ce ova tabela da prikaze
			//cime se omogucava beskonacan skrol kroz iteme

			numberOfThumbs = ReturnLengthOfList(GlobalVariables.partToRefresh);

			// An empty or unknown list leaves the tile untouched, so it keeps whatever it showed
			// before. Otherwise the card is wrapped into 0..n-1: with 5 entries, card -2 gives 5 -
			// 2 = 3, card 7 gives 7 % 5 = 2, card 5 gives 0, and card -5 first gives 5, which the
			// zero check below turns into 0.
			if(numberOfThumbs != 0)
			{
				if(myCurrentCardNum < 0)//rasporedjivace od kraja
				{
					// Any negative card raises startStop on the parent ScrollMenager.
					transform.parent.GetComponent<ScrollMenager>().startStop = true;
					index = numberOfThumbs - Mathf.Abs(myCurrentCardNum) % numberOfThumbs;
				}
				if(myCurrentCardNum > 0 && numberOfThumbs > 0)
				{
					if(myCurrentCardNum >= numberOfThumbs)
					{
						// Raised once the card reaches the list length, e.g. card 5 with 5
						// entries.
						transform.parent.GetComponent<ScrollMenager>().endStop = true;
					}
					index =  Mathf.Abs(myCurrentCardNum) % numberOfThumbs;
				}
				// Catches card 0 and every exact multiple of the length, including the negative
				// case where the formula above gives n, one past the last index.
				if(myCurrentCardNum == 0 || ( numberOfThumbs > 0  &&  Mathf.Abs(myCurrentCardNum) % numberOfThumbs == 0) )
				{	
					index = 0;
				}

				// Only cards 0 to n-1 are shown; cards outside that range are hidden, with no
				// lock, and get no thumb even though index was wrapped for them.
				if(myCurrentCardNum < 0 || myCurrentCardNum >= numberOfThumbs)
				{
					HideScrollItem(false, false);
				}
				else
				{
					HideScrollItem(true, false);
					// Clearing before PrepareThumb leaves only the newly chosen entry field set,
					// which OnScrollItemClick relies on.
					ClearScrollItem();
					bool lockItem = false;
					int myID = PrepareThumb(out lockItem);

					if (GlobalVariables.unlockAll)
					{
						lockItem = true;
					}

					// The ID text shows the entry's id, not the card number.
					transform.Find("ID").GetComponent<TextMesh>().text = myID.ToString();
				}
			}
		}
	}

	//Metoda na osnovu prosledjene stvari u sebi koja je pokrenuta, 
	//pokrece odgovarajucu metodu u kojoj se priprema objekat za renderovanje u bazi ScrollItem-a
	private int PrepareThumb(out bool lockItem)
	{
		lockItem = false;
		int returnId = -1;

		// Each case must read the same list that ReturnLengthOfList counts for the same key, or
		// index can fall outside it; the RedColor case repeats the same rhinestone test so both
		// pick the accessory color list together.
		switch(GlobalVariables.partToRefresh)
		{
		case "DressBelts":
			returnId = GlobalVariables.listOfDressBelts[index].id;
			SetDressBelt(GlobalVariables.listOfDressBelts[index]);
			lockItem = GlobalVariables.listOfDressBelts[index].unlocked;
			break;
		case "DressBottoms":
			returnId = GlobalVariables.listOfDressBottoms[index].id;
			SetDressBottom(GlobalVariables.listOfDressBottoms[index]);
			lockItem = GlobalVariables.listOfDressBottoms[index].unlocked;
			break;
		case "DressTops":
			returnId = GlobalVariables.listOfDressTops[index].id;
			SetDressTop(GlobalVariables.listOfDressTops[index]);
			lockItem = GlobalVariables.listOfDressTops[index].unlocked;
			break;
		case "DressRightSleeves":
			returnId = GlobalVariables.dress.dressTop.listRightSleeves[index].id;
			SetDressRightSleeve(GlobalVariables.dress.dressTop.listRightSleeves[index]);
			lockItem = GlobalVariables.dress.dressTop.listRightSleeves[index].unlocked;
			break;
		case "DressLeftSleeves":
			returnId = GlobalVariables.dress.dressTop.listLeftSleeves[index].id;
			SetDressLeftSleeve(GlobalVariables.dress.dressTop.listLeftSleeves[index]);
			lockItem = GlobalVariables.dress.dressTop.listLeftSleeves[index].unlocked;
			break;
		case "Ribbons":
			returnId = GlobalVariables.listOfRibbons[index].id;
			SetRibbon(GlobalVariables.listOfRibbons[index]);
			lockItem = GlobalVariables.listOfRibbons[index].unlocked;
			Debug.Log("Ribbons");
			break;
		case "Rhinestones":
			returnId = GlobalVariables.listOfRhinestones[index].id;
			SetRhinestone(GlobalVariables.listOfRhinestones[index]);
			lockItem = GlobalVariables.listOfRhinestones[index].unlocked;
			break;
		case "RedColor":
			// Red picks from listOfColorsForAccessories while a rhinestone accessory is current;
			// green and blue always read listOfColors.
			if(GlobalVariables.currentAccessories != null && GlobalVariables.currentAccessories.isRhinestone)
			{
				returnId = GlobalVariables.listOfColorsForAccessories[index].id;
				SetRedColor(GlobalVariables.listOfColorsForAccessories[index]);
				lockItem = GlobalVariables.listOfColorsForAccessories[index].unlocked;
			}
			else
			{
				returnId = GlobalVariables.listOfColors[index].id;
				SetRedColor(GlobalVariables.listOfColors[index]);
				lockItem = GlobalVariables.listOfColors[index].unlocked;
			}
			break;
		case "GreenColor":
			returnId = GlobalVariables.listOfColors[index].id;
			SetGreenColor(GlobalVariables.listOfColors[index]);
			lockItem = GlobalVariables.listOfColors[index].unlocked;
			break;
		case "BlueColor":
			returnId = GlobalVariables.listOfColors[index].id;
			SetBlueColor(GlobalVariables.listOfColors[index]);
			lockItem = GlobalVariables.listOfColors[index].unlocked;
			break;
		case "Pattern":
			returnId = GlobalVariables.listOfPatterns[index].id;
			SetPattern(GlobalVariables.listOfPatterns[index]);
			lockItem = GlobalVariables.listOfPatterns[index].unlocked;
			break;
		case "Detail":
			returnId = GlobalVariables.listOfDetailMaps[index].id;
			SetDressMaterial(GlobalVariables.listOfDetailMaps[index]);
			lockItem = GlobalVariables.listOfDetailMaps[index].unlocked;
			break;
		default:
			break;
		}
	
		return returnId;
	}

	//Metoda koja dohvata broj itema u aktivnoj listi
	//i na taj nacin spreciva dohvatanje preko opsega aktivne liste
	//sto bi uzrokovalo IndexOutOfRenge i automatski prekid aplikacije
	public int ReturnLengthOfList(string typeOfDressPart)
	{
		// Unknown keys return 0, which makes the MyCurrentCardNum setter leave the tile unchanged.
		int number = 0;

		switch(typeOfDressPart)
		{
		case "DressBelts":
			number = GlobalVariables.listOfDressBelts.Count;
			break;
		case "DressBottoms":
			number = GlobalVariables.listOfDressBottoms.Count;
			break;
		case "DressTops":
			number = GlobalVariables.listOfDressTops.Count;
			break;
		case "DressRightSleeves":
			number = GlobalVariables.dress.dressTop.listRightSleeves.Count;
			break;
		case "DressLeftSleeves":
			number = GlobalVariables.dress.dressTop.listLeftSleeves.Count;
			break;
		case "Ribbons":
			number = GlobalVariables.listOfRibbons.Count;
			break;
		case "Rhinestones":
			number = GlobalVariables.listOfRhinestones.Count;
			break;
		case "RedColor":
			if(GlobalVariables.currentAccessories != null && GlobalVariables.currentAccessories.isRhinestone)
			{
				number = GlobalVariables.listOfColorsForAccessories.Count;
			}
			else
			{
				number = GlobalVariables.listOfColors.Count;
			}
			break;
		case "GreenColor":
			number = GlobalVariables.listOfColors.Count;
			break;
		case "BlueColor":
			number = GlobalVariables.listOfColors.Count;
			break;
		case "Pattern":
			number = GlobalVariables.listOfPatterns.Count;
			break;
		case "Detail":
			number = GlobalVariables.listOfDetailMaps.Count;
			break;
		default:
			break;
		}

		return number;
	}
	
	//Geter string imena ovog prefaba na sceni
	//u cilju manipulacije zapocetnim brojem na osnovu koga ce se dohvatati podaci
	//iz trenutno aktivne liste
	public void SetStartNum()
	{
		// Takes the second underscore-separated segment of the object name, so a tile named X_3
		// starts at card 3 and X_-1 at card -1; a name with no underscore throws
		// IndexOutOfRangeException and a non-number throws FormatException.
		MyCurrentCardNum = int.Parse(gameObject.name.Split(new string[]{"_"}, StringSplitOptions.None)[1]);
	}

	public void LockScrollItem(bool lockItem)
	{
	}

	//Namestavanje modela kroz scroll item
	public void SetModelOnScrollItem(DressParts part)
	{
		Mesh m;
		// The part's isDressPart flag switches the ModelHolder animator between its DressPart and
		// Accessories states.
		Animator scrollItemAnimController = transform.Find ("ModelHolder").GetComponent<Animator>();

		if(part.isDressPart)
		{
			scrollItemAnimController.SetBool ("DressPart", true);
			scrollItemAnimController.SetBool ("Accessories", false);
		}
		else
		{
			scrollItemAnimController.SetBool ("DressPart", false);
			scrollItemAnimController.SetBool ("Accessories", true);
		}

		// Without a refToThumbModel, or without a MeshFilter on it, the model shows no mesh.
		if(part.refToThumbModel != null && part.refToThumbModel.GetComponent<MeshFilter>() != null)
		{
			m = part.refToThumbModel.GetComponent<MeshFilter>().sharedMesh;
		}
		else
		{
			m = null;
		}

		Transform trans = transform.Find ("ModelHolder").Find ("Model").transform;
		MeshFilter mf = trans.GetComponent<MeshFilter>();
		mf.sharedMesh = m;
		// Slot 1 of Background's shared materials takes the global Background material's
		// properties, undoing a color, texture or tiling left by a color, pattern or detail entry.
		transform.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1].CopyPropertiesFromMaterial(GlobalVariables.materials["Background"]);

		// Reading .material gives this renderer its own material instance, so the shader and
		// texture changes below stay on this tile.
		Material mat = transform.Find ("ModelHolder").Find ("Model").GetComponent<MeshRenderer>().material;

		// The shader follows GlobalVariables.typeOfDressPart and typeOfAccessories, not the part
		// passed in: bottoms get the normal slider shader, other dress parts and ribbons the
		// cull-off one, and any other accessory the rhinestone shader tinted by its first color.
		if(part.isDressPart)
		{
			if(GlobalVariables.typeOfDressPart == "DressBottoms")
			{
				mat.shader = GlobalVariables.materials["MaterialForSliderModels"].shader;
			}
			if(GlobalVariables.typeOfDressPart != "DressBottoms")
			{
				mat.shader = GlobalVariables.materials["MaterialForSliderModelsCullOff"].shader;
			}
			
			mat.mainTexture = part.ambientOcclusionMap;
			mat.EnableKeyword ("_NORMALMAP");
			mat.SetTexture("_BumpMap", part.normalMap);
			mat.SetColor ("_Color", Color.white);
		}
		else if(GlobalVariables.typeOfAccessories == "Ribbons")
		{
			mat.shader = GlobalVariables.materials["MaterialForSliderModelsCullOff"].shader;
			mat.mainTexture = part.ambientOcclusionMap;
			mat.EnableKeyword ("_NORMALMAP");
			mat.SetTexture("_BumpMap", part.normalMap);
			mat.color = Color.white;
		}
		else
		{
			mat.shader = GlobalVariables.materials["RhinestoneShader"].shader;
			mat.CopyPropertiesFromMaterial(GlobalVariables.materials["RhinestoneShader"]);
			mat.SetColor ("_BaseColor", part.refToDressMat.color1.color);
		}

		mat.SetTextureScale("_MainTex", new Vector2(1,1));
	}

	//Sakrivanje modela ukoliko ako je potrebno kao i gasenje i paljenje laka sa modela
	public void HideScrollItem(bool hide, bool showHideLock)
	{
		// Passing true for hide enables the model renderer, background and collider; false
		// disables all three, which also makes the tile unclickable. showHideLock alone controls
		// the Lock child.
		transform.Find("ModelHolder").Find("Model").GetComponent<MeshRenderer>().enabled = hide;
		transform.Find("Background").gameObject.SetActive(hide);
		GetComponent<Collider>().enabled = hide;
		transform.Find("Lock").gameObject.SetActive(showHideLock);
	}

	//Ciscenje scroll itema od modela, tekstura, materijala ili boja
	private void ClearScrollItem()
	{
		// These entries are the objects passed in from the global lists, so their loaded textures
		// are dropped on those list entries too, which lets UnloadUnusedAssets at the end release
		// them.
		if(ribbon != null)
		{
			ribbon.ambientOcclusionMap = null;
			ribbon.normalMap = null;
		}
		if(dressBottom != null)
		{
			dressBottom.ambientOcclusionMap = null;
			dressBottom.normalMap = null;
		}
		if(dressTop != null)
		{
			dressTop.ambientOcclusionMap  = null;
			dressTop.normalMap = null;
		}
		if(belt != null)
		{
			belt.ambientOcclusionMap = null;
			belt.normalMap = null;
		}
		if(leftSleeve != null)
		{
			leftSleeve.ambientOcclusionMap = null;
			leftSleeve.normalMap = null;
		}
		if(rightSleeve != null)
		{
			rightSleeve.ambientOcclusionMap= null;
			rightSleeve.normalMap = null;
		}
		if(dressMaterial != null)
		{
			dressMaterial.detailNormalMap = null;
		}
		// SetPattern fills this object in place, so only its textures are dropped and the object
		// itself is kept.
		if(pattern != null)
		{
			pattern.ambientOcclusionMap = null;
			pattern.channelMap = null;
		}
		
		dressBottom = null;
		dressTop = null;
		belt = null;
		leftSleeve = null;
		rightSleeve = null;
		redColor = null;
		greenColor = null;
		blueColor = null;
		dressMaterial = null;
		ribbon = null;
		rhinestone = null;
		saveItem = null;
		
		// Mesh, main texture and normal map on the model's material are all removed so the next
		// entry starts from an empty model.
		if(transform.Find ("ModelHolder") != null)
		{
			Transform trans = transform.Find ("ModelHolder").Find ("Model").transform;
			MeshFilter mf = trans.GetComponent<MeshFilter>();
			Material mat = mf.GetComponent<MeshRenderer>().sharedMaterial;
			
			mf.sharedMesh = null;
			mat.SetTexture("_MainTex",null);
			mat.SetTexture("_BumpMap",null);
		}

		// Slot 1 of Background goes back to neutral values: no textures, bump scale 1, tiling 1 by
		// 1, white, and the Awake defaults for gloss and specular color.
		if(transform.Find("Background") != null)
		{
			Material matBackground = transform.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1];
			matBackground.SetTexture("_MainTex", null);
			matBackground.SetTexture("_BumpMap", null);
			matBackground.SetFloat("_BumpScale", 1.0f);
			matBackground.SetTextureScale("_MainTex", new Vector2(1,1));
			matBackground.SetColor ("_Color", Color.white);
			matBackground.SetFloat("_Glossiness", smoothnessToReset);
			matBackground.SetColor("_SpecColor", specColorToReset);
		}

		// Runs on every clear, so each tile refresh and each Set call starts an asset unload pass.
		Resources.UnloadUnusedAssets();
	}

	//Proverava da li je stvar u active listi jednaka stvarima
	//koje su vec aktivne u panelu dress ukoliko je izabrana stvar
	//koja je pun materijal i da li ona treba da treba da bude selektovana na
	//prelasku scroll item kroz Scroll Item ValueChanged event listener
	void ResetSelectionForMaterialParts(int id)
	{
		// Asks the dress for the id of the material part that partToRefresh names; e.g. a color
		// tile with id 4 is selected while the dress reports 4 and deselected otherwise.
		int toReset = GlobalVariables.dress.ReturnIdForMaterialPart(GlobalVariables.partToRefresh);
		if(toReset == id)
		{
			ActivateSlection(true);
		}
		else
		{
			ActivateSlection(false);
		}
	}

	public void SetRibbon(Ribbon r)
	{
		ClearScrollItem();
		ribbon = r;
		// The ribbon's ambient occlusion and normal textures are loaded before
		// SetModelOnScrollItem assigns them to the model material.
		r.LoadTextures_AO_N();

		// Accessories are matched by id against the accessory waiting to be placed, not against
		// accessories already on the dress.
		if(GlobalVariables.dress.currentAccesoriesForPlaceing != null && r.id == GlobalVariables.dress.currentAccesoriesForPlaceing.id)
		{
			ActivateSlection(true);
		}
		else
		{
			ActivateSlection(false);
		}

		SetModelOnScrollItem(r);
	}

	public void SetRhinestone(Rhinestone r)
	{
		ClearScrollItem();
		rhinestone = r;

		if(GlobalVariables.dress.currentAccesoriesForPlaceing != null && r.id == GlobalVariables.dress.currentAccesoriesForPlaceing.id)
		{
			ActivateSlection(true);
		}
		else
		{
			ActivateSlection(false);
		}

		SetModelOnScrollItem(r);
	}
	
	public void SetPattern(Pattern newPattern)
	{
		ClearScrollItem();

		pattern.SetValues (newPattern);
		pattern.LoadTextures();
		ResetSelectionForMaterialParts(pattern.id);

		Material mat = transform.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1];
		// Only the channel map preview is shown, on background slot 1; ClearScrollItem has already
		// removed the model mesh.
		mat.mainTexture = pattern.channelMapPreview;
	}
	
	public void SetDressMaterial(DressMaterial dressMat)
	{
		ClearScrollItem();

		dressMaterial = dressMat;

		dressMat.LoadTextures();
		ResetSelectionForMaterialParts(dressMat.id);

		Material mat = transform.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1];
		mat.EnableKeyword ("_NORMALMAP");
		mat.SetTexture("_BumpMap", dressMat.detailNormalMap);
		mat.SetFloat ("_BumpScale", dressMat.intensity);
		// Detail tiling is scaled by 0.09, e.g. a detailNormalMapTile of 10 gives a scale of 0.9
		// on both axes.
		mat.SetTextureScale ("_MainTex", new Vector2(dressMat.detailNormalMapTile * 0.09f, dressMat.detailNormalMapTile * 0.09f));
		mat.SetColor ("_Color", new Color(0.78f, 0.78f, 0.78f, 1f));
		mat.SetFloat ("_Glossiness", dressMat.smoothness);
		mat.SetColor ("_SpecColor", dressMat.specularColor);
	}
	
	public void SetRedColor(MaterialColor col)
	{
		ClearScrollItem();

		redColor = col;
		ResetSelectionForMaterialParts(col.id);
		
		Transform trans = transform.Find("ModelHolder").Find("Model").transform;
		MeshFilter mf = trans.GetComponent<MeshFilter>();
		
		// A color entry shows no model, only background slot 1 tinted with the color and reset to
		// the default gloss and specular; the green and blue setters below do the same.
		mf.sharedMesh = null;

		Material mat = transform.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1];
		mat.color = col.color;
		mat.SetFloat("_Glossiness", smoothnessToReset);
		mat.SetColor("_SpecColor", specColorToReset);
		mat.SetTextureScale ("_MainTex", new Vector2(1,1));
	}
	
	public void SetGreenColor(MaterialColor col)
	{
		ClearScrollItem();
		greenColor = col;
		ResetSelectionForMaterialParts(col.id);
		
		Transform trans = transform.Find("ModelHolder").Find("Model").transform;
		MeshFilter mf = trans.GetComponent<MeshFilter>();
		
		mf.sharedMesh = null;

		Material mat = transform.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1];
		mat.color = col.color;
		mat.SetFloat("_Glossiness", smoothnessToReset);
		mat.SetColor("_SpecColor", specColorToReset);
		mat.SetTextureScale ("_MainTex", new Vector2(1,1));
	}
	
	public void SetBlueColor(MaterialColor col)
	{
		ClearScrollItem();
		blueColor = col;
		ResetSelectionForMaterialParts(col.id);
		
		Transform trans = transform.Find("ModelHolder").Find("Model").transform;
		MeshFilter mf = trans.GetComponent<MeshFilter>();
		
		mf.sharedMesh = null;

		Material mat = transform.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1];
		mat.color = col.color;
		mat.SetFloat("_Glossiness", smoothnessToReset);
		mat.SetColor("_SpecColor", specColorToReset);
		mat.SetTextureScale ("_MainTex", new Vector2(1,1));
	}
	
	public void SetDressBottom(DressBottom db)
	{
		ClearScrollItem();

		dressBottom = db;
		db.LoadTextures_AO_N();

		// Dress parts are matched with == against the part the dress currently wears, while
		// accessories and material parts compare ids.
		if(db == GlobalVariables.dress.dressBottom)
		{
			ActivateSlection (true);
		}
		else
		{
			ActivateSlection (false);
		}

		SetModelOnScrollItem(db);
	}
	
	public void SetDressTop(DressTop dt)
	{
		ClearScrollItem();
		dt.LoadTextures_AO_N();
		dressTop = dt;
		
		if(dt == GlobalVariables.dress.dressTop)
		{
			ActivateSlection (true);
		}
		else
		{
			ActivateSlection (false);
		}

		SetModelOnScrollItem(dt);
	}
	
	public void SetDressBelt(Belt b)
	{
		ClearScrollItem();
		b.LoadTextures_AO_N();
		belt = b;
		
		if(b == GlobalVariables.dress.belt)
		{
			ActivateSlection (true);
		}
		else
		{
			ActivateSlection (false);
		}

		SetModelOnScrollItem(b);
	}
	
	public void SetDressLeftSleeve(Sleeve s)
	{
		ClearScrollItem();
		s.LoadTextures_AO_N();
		leftSleeve = s;
		
		if(s == GlobalVariables.dress.sleeveLeft)
		{
			ActivateSlection (true);
		}
		else
		{
			ActivateSlection (false);
		}

		SetModelOnScrollItem(s);
	}
	
	public void SetDressRightSleeve(Sleeve s)
	{
		s.LoadTextures_AO_N();
		rightSleeve = s;
		
		if(s == GlobalVariables.dress.sleeveRight)
		{
			ActivateSlection (true);
		}
		else
		{
			ActivateSlection (false);
		}

		SetModelOnScrollItem(s);
	}

	public void SetSaveItem(SaveItem item)
	{
		ClearScrollItem();
		// Clears the tile first; the saved design is only stored, and nothing is drawn for it
		// here.
		saveItem = item;
	}

	public void RemoveSavedDesign()
	{
		// Unity destroys the object at the end of the frame, so the rest of this method still runs
		// after Destroy.
		GlobalVariables.listSaveItem.Remove(saveItem);
		Destroy (gameObject);

		// Designs with a negative indexName live in PlayerPrefs and are only marked deleted under
		// the key userName_indexName, e.g. u_-2; the others are files under SAVED_DESIGNS, e.g.
		// u_3.xml with thumbnails/u_3.png.
		if(saveItem.indexName < 0)
		{
			PlayerPrefs.SetString(saveItem.userName + "_" + saveItem.indexName, "deleted");
		}
		else
		{
			string tempPath = System.IO.Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS/" + saveItem.userName + "_" + saveItem.indexName.ToString() + ".xml");
			string tempPathThumb = System.IO.Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS/thumbnails/" + saveItem.userName + "_" + saveItem.indexName.ToString() + ".png");

			// A missing file is only logged, so a design whose xml or thumbnail is already gone is
			// still removed and the list still refreshes.
			if(System.IO.File.Exists(tempPath))
			{
				System.IO.File.Delete(tempPath);
			}
			else
			{
				Debug.Log("Ne postoji putanja do xml gde se cuvaju podaci o dizajnu:  " + tempPath);
			}
			

			if(System.IO.File.Exists(tempPathThumb))
			{
				System.IO.File.Delete(tempPathThumb);
			}
			else
			{
				Debug.Log("Ne postoji putanja do thumbnaila za sacuvan dizajn:  " + tempPathThumb);
			}
		}

		GlobalVariables.listSaveItem.Remove(saveItem);

		Destroy (gameObject);

		// Parser.UpadateSavedItems runs after the list entry is removed and the files are handled.
		Parser.UpadateSavedItems ();	
	}
	
	void ActivateSlection(bool activate)
	{
		if(activate)
		{
			// The parent ScrollMenager owns the selection state and receives the Background
			// object, so the tile must sit directly under an object with that component.
			transform.parent.GetComponent<ScrollMenager>().SetSelectedItem(transform.Find("Background").gameObject);
		}
		else
		{
			transform.parent.GetComponent<ScrollMenager>().ClearSelectedItem(transform.Find("Background").gameObject);
		}
	}
	
	//Metoda koja se poziva na c# delegatu OnClick() sa unity[jevog Scroll itam prefaba i sluzi
	//za dohvatanje stvari u active listi selektovanog scroll itema i promenu odgovarajucih
	//parametara o vrsti modela/boje/materijalla/ito u glavnoj instanci uvek aktivnog Dress-a
	public void OnScrollItemClick()
	{
		// bool.Parse throws if the stored sound value is not the text True or False, so that key
		// may only hold those values.
		if(PlayerPrefs.HasKey("sound") && bool.Parse(PlayerPrefs.GetString("sound")))
		{
			GameObject.Find ("ScriptsHolder").GetComponent<AudioSource>().Play();
		}

		// The tile is selected and its click animation triggered before the choice is applied.
		ActivateSlection (true);

		transform.Find ("Background").GetComponent<Animator> ().SetTrigger ("Click");

		Pattern keyPressPattern = null;
		
		// Branch order decides the action: the first non-null entry field wins, dress parts come
		// before accessories, and anything else counts as a color, detail or pattern click.
		if(dressBottom != null)
		{
			GlobalVariables.dress.SetDressBottom(dressBottom);
		}
		else if(dressTop != null)
		{
			GlobalVariables.dress.SetDressTop(dressTop);

			// After a top is set, MenuMenager disables the left and right sleeve buttons.
			GameObject.Find ("ScriptsHolder").GetComponent<MenuMenager>().DisableLeftRightSleeveButtons();
		}
		else if(belt != null)
		{
			GlobalVariables.dress.SetBelt(belt);
		}
		else if(leftSleeve != null)
		{
			GlobalVariables.dress.SetLeftSleeve(leftSleeve);
		}
		else if(rightSleeve != null)
		{
			GlobalVariables.dress.SetRightSleeve(rightSleeve);
		}
		else if(ribbon != null || rhinestone != null)
		{
			if(ribbon != null)
			{
				// A fresh Accessories is built on each click; ribbons fill it with SetValues and
				// rhinestones with SetValuesForInstantiate.
				GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
				GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(ribbon);
			}
			else
			{
				GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
				GlobalVariables.dress.currentAccesoriesForPlaceing.SetValuesForInstantiate(rhinestone);
			}

			// With changeMesh set, the already placed current accessory takes the new model, id,
			// rhinestone flag and textures, and the placing slot is emptied; otherwise the new
			// accessory stays waiting to be placed.
			if(accessoriesMenagerScript.changeMesh)
			{
				GlobalVariables.currentAccessories.SetModel(GlobalVariables.dress.currentAccesoriesForPlaceing.refToModel);
				GlobalVariables.currentAccessories.isRhinestone = GlobalVariables.dress.currentAccesoriesForPlaceing.isRhinestone;
				GlobalVariables.currentAccessories.id = GlobalVariables.dress.currentAccesoriesForPlaceing.id;
				GlobalVariables.currentAccessories.refToDressMat.ambientOcclusionMap = GlobalVariables.dress.currentAccesoriesForPlaceing.ambientOcclusionMap;
				GlobalVariables.currentAccessories.refToDressMat.normalMap = GlobalVariables.dress.currentAccesoriesForPlaceing.normalMap;
				GlobalVariables.currentAccessories.SetMaterial();
				GlobalVariables.dress.currentAccesoriesForPlaceing = null;
			}
			else
			{
				if(ribbon != null)
				{

					Debug.Log ("TURI AO");
					GlobalVariables.dress.currentAccesoriesForPlaceing.ambientOcclusionMap = ribbon.ambientOcclusionMap;
					GlobalVariables.dress.currentAccesoriesForPlaceing.normalMap = ribbon.normalMap;
				}

			}
		}
		else //znaci da je kliknuo na boju
		{
			// A color, detail or pattern click cancels any accessory waiting to be placed.
			GlobalVariables.dress.currentAccesoriesForPlaceing = null;

			// The new pattern starts from the values on the current accessory's material if there
			// is one, or else on the dress part named by typeOfDressPart, so only the clicked
			// channel changes.
			keyPressPattern = new Pattern();

			//set all pattern values  from key pressed device to default
			//predefinisan pattern
			if(GlobalVariables.currentAccessories != null)
			{
				keyPressPattern.SetValues(GlobalVariables.currentAccessories.refToDressMat);
			}
			else
			{
				keyPressPattern.SetValues(GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat);
			}

			//overwrite changable data from keypressed device
			//with new color or mateiral change
			
			if(redColor != null)
			{
				//set red to keypressed pattern and the same to current aviable pattern
				keyPressPattern.color1 = redColor;
				pattern.color1 = redColor;
				// A color change sets generateDiffuse and clears generateNormal; the detail branch
				// below does the reverse.
				keyPressPattern.generateDiffuse = true;
				keyPressPattern.generateNormal = false;
			}
			else if(greenColor != null)
			{
				//set green to keypressed pattern and the same to current aviable pattern
				keyPressPattern.color2 = greenColor;
				pattern.color2 = greenColor;
				keyPressPattern.generateDiffuse = true;
				keyPressPattern.generateNormal = false;
			}
			else if(blueColor != null)
			{
				//set blue to keypressed pattern and the same to current aviable pattern
				keyPressPattern.color3 = blueColor;
				pattern.color3 = blueColor;
				keyPressPattern.generateDiffuse = true;
				keyPressPattern.generateNormal = false;
			}
			else if(dressMaterial != null)
			{
				//set detail to keypressed pattern and the same to current aviable pattern
				keyPressPattern.detailMap.SetValues(dressMaterial);
				pattern.detailMap.SetValues(dressMaterial);
				keyPressPattern.generateNormal = true;
				keyPressPattern.generateDiffuse = false;
			}
			else
			{
				// This branch is reached for pattern tiles and for any tile with no entry field
				// set; the tile's own pattern fields are copied onto the seeded pattern.
				keyPressPattern.generateDiffuse = true;
				keyPressPattern.generateNormal = false;

				//set new pattern to key presed pattern -> pattern is the one from Global or from Saved self
				keyPressPattern.aoIntensity = pattern.aoIntensity;
				keyPressPattern.numOfColors = pattern.numOfColors;
				keyPressPattern.id = pattern.id;
				keyPressPattern.channelMap = pattern.channelMap;
				keyPressPattern.channelMapPreview = pattern.channelMapPreview;
				keyPressPattern.nameOfChannelMap = pattern.nameOfChannelMap;
				keyPressPattern.unlocked = pattern.unlocked;
				keyPressPattern.currentTile = pattern.currentTile;
				keyPressPattern.startTile = pattern.startTile;
				keyPressPattern.color1 = pattern.color1;
				
				// Colors are copied only up to numOfColors; with 2 colors, color1 and color2 come
				// from the pattern and color3 keeps the seeded material's value.
				if(keyPressPattern.numOfColors >= 2)
				{
					keyPressPattern.color2 = pattern.color2;
				}
				if(keyPressPattern.numOfColors == 3)
				{
					keyPressPattern.color3 = pattern.color3;
				}
				
				// The tile chooser opens at the pattern's current tile only when the scroll allows
				// tiling and the pattern has more than one color; otherwise it is closed with 0.
				if(scrollMenagerSctipt.HAS_TILLING && pattern.numOfColors > 1)
				{
					menuMenagerScript.OpenTileHolder(true, pattern.currentTile);
				}
				else
				{
					menuMenagerScript.OpenTileHolder (false, 0);
				}
			}
		}

		//namesta se referenca pattern-a
		if(keyPressPattern != null)
		{
			// An accessory's pattern is tagged with its instantiateId before being applied;
			// without a current accessory the pattern goes to the dress part named by
			// typeOfDressPart.
			if(GlobalVariables.currentAccessories != null)
			{
				keyPressPattern.idOfAccessory = GlobalVariables.currentAccessories.instantiateId;
				GlobalVariables.currentAccessories.SetRefToDressMaterial(keyPressPattern);
			}
			else
			{
				//postavlja se pattern na odgovarajuci part
				GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).SetRefToDressMaterial(keyPressPattern);
			}

			//samo u odgovarajucim situacijama se renderuju teksture na Itemima
			if(GlobalVariables.typeOfAccessories != "Rhinestones")
			{
				// Thumbs are re-rendered with the new material unless rhinestones are the
				// accessory type.
				scrollMenagerSctipt.RefreshPictursOnThumbs();
			}
		}
	}

	public void ChangedTile(int value)
	{
		Pattern keyPressPattern = null;

		// Unlike the click handler, this edits the current material pattern in place instead of
		// building a new one, then hands it back so the change is applied.
		if(GlobalVariables.currentAccessories != null)
		{
			keyPressPattern = GlobalVariables.currentAccessories.refToDressMat;
		}
		else
		{
			keyPressPattern = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat;
		}


		if(keyPressPattern != null)
		{
			// value becomes currentTile, the same field the click handler passes to
			// OpenTileHolder.
			keyPressPattern.currentTile = value;
			keyPressPattern.generateDiffuse = true;
			keyPressPattern.generateNormal = false;
		}

		if(GlobalVariables.currentAccessories != null)
		{
			GlobalVariables.currentAccessories.SetRefToDressMaterial(keyPressPattern);
		}
		else
		{
			GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).SetRefToDressMaterial(keyPressPattern);
		}
		
		if(GlobalVariables.typeOfAccessories != "Rhinestones")
		{
			scrollMenagerSctipt.RefreshPictursOnThumbs();
		}
	}


	
	public void OnLockClick()
	{
		// Uses the same sound check as OnScrollItemClick, then asks MenuMenager to show alert 4.
		if(PlayerPrefs.HasKey("sound") && bool.Parse(PlayerPrefs.GetString("sound")))
		{
			GameObject.Find ("ScriptsHolder").GetComponent<AudioSource>().Play();
		}

		menuMenagerScript.ShowAlert(4);
	}

	public void OnLoadClick()
	{
		// The current design is removed before Parser.GetCurrentDesign loads the one in saveItem,
		// which only SetSaveItem sets and every ClearScrollItem nulls.
		GlobalVariables.dress.RemoveDesign();
		Parser.GetCurrentDesign(saveItem);
	}
}
