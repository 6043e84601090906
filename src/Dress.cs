/*
 * Holds the current design: one reference for each dress part, the placed accessories in a list
 * and a dictionary keyed by model name, and the material being edited. Each part setter carries
 * the previous part's colours and pattern over to the newly chosen part, then attaches that part's
 * own normal map, ambient-occlusion map, material and intensity, and shows it. SetDressTop also
 * decides whether sleeves are present, through GlobalVariables.dress.SetLeftSleeve and
 * SetRightSleeve. SetValues copies another design's references in, SetDesign then rebuilds the
 * accessory objects in the scene, and RemoveDesign hides every part and destroys the accessories.
 * Several methods go through GlobalVariables.dress rather than this, so they act consistently only
 * when this instance is that global dress.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dress  {

   

    // list of Added accessories
    public List<Accessories> lisOfAccessories;

    //dictionary of Added accessories
     public Dictionary<string, Accessories> dicOfAccessories;


    /// <summary>
    /// Accessory template used while placing; SetDesign fills it before each re-instantiation and
    /// clears it at the end.
    /// </summary>
    public Accessories currentAccesoriesForPlaceing;


   

    //reference to the current Dress Top
     public DressTop dressTop;

    //current refernce to the current dressBottom
     public DressBottom dressBottom;

   //current refernce to the left Sleeve
    
     public Sleeve sleeveLeft;

    //current refernce to the right Sleeve
    public Sleeve sleeveRight;


	//current refernce to the current Belt
	public Belt belt;

    //refernce to the material for editing
    public Pattern currentMaterialForEditing;

    public Dress()
    {
        //initialize the dictionar for Adeded Accessories . The key is the name of object and Accessories  are Values
        dicOfAccessories = new Dictionary<string, Accessories>();
         //initialize the Accessories for Add List 
        lisOfAccessories = new List<Accessories>();
        
    }

    //retrun Dress part refernce by the type
    public DressParts GetPartOfDress(string partOfDress)
    {
        // Maps the part names used across the scene to fields; any other name returns null, so
        // callers that chain on the result need a valid name.
        switch( partOfDress )
        {
			//DressBottom
            case "DressBottoms":
                return this.dressBottom;
            //DressTop    
            case "DressTops":
                return this.dressTop;
			//DressBelt
			case "DressBelts":
				return this.belt; 
			//Left Sleeve
            case "DressLeftSleeves":
                return this.sleeveLeft;
			//RightSleeve 
            case "DressRightSleeves":
                return this.sleeveRight;

			default:

				return null;
        }
    }

    public void RemoveDesign(){
    
		if(dressBottom != null)
		 dressBottom.Hide();
		        
         if(dressTop !=null)
         dressTop.Hide();
        
         if(belt != null)
		 belt.Hide();
		 
		  if(sleeveLeft != null){
         sleeveLeft.Hide();
        }
      
          if(sleeveRight != null)
         sleeveRight.Hide();
          

		if(dicOfAccessories != null){
       	    foreach(Accessories acc in dicOfAccessories.Values)
			{   
                // Rhinestones skip the texture cleanup. For other accessories, the bump and main
                // textures on their material are destroyed immediately, while the model object is
                // destroyed at the end of the frame.
                if(!acc.isRhinestone)
                   {
                if(acc.refToMaterial.GetTexture("_BumpMap") != null)
                    Object.DestroyImmediate(acc.refToMaterial.GetTexture("_BumpMap"));
                    if(acc.refToMaterial.GetTexture("_MainTex") != null)
                    Object.DestroyImmediate(acc.refToMaterial.GetTexture("_MainTex"));
                  }

			   Object.Destroy(acc.refToModel);
			}

			// Both collections are emptied only after the loop, because removing entries while
			// enumerating the dictionary would throw.
			lisOfAccessories.Clear();    
			dicOfAccessories.Clear();	
            
		}

        currentMaterialForEditing = null;
        currentAccesoriesForPlaceing = null;
       
    }

    //set the new values for the current desgin
    public void SetValues(Dress d)
    {
     
    
         // The dictionary is replaced, but lisOfAccessories is appended to, so items already in it
         // stay. Keys are model names, and a repeated name makes Add throw ArgumentException.
         dicOfAccessories = new Dictionary<string, Accessories>();
		 foreach(Accessories a in d.dicOfAccessories.Values)
		 {   
		      lisOfAccessories.Add(a);
	          dicOfAccessories.Add(a.refToModel.name, a);         
        }

        // The parts are shared with d by reference, not copied.
        this.dressTop = d.dressTop;
        this.dressBottom = d.dressBottom;
        this.belt = d.belt;
		this.sleeveLeft = d.sleeveLeft;
        this.sleeveRight = d.sleeveRight;
        
    }

    //get current desgin and set it
    public void SetDesign()
    {
      

       

        List<Accessories> tempList = new List<Accessories>();

		if(dicOfAccessories != null)
		{
		   foreach(Accessories a in dicOfAccessories.Values)
		   {    
                // Each stored accessory selects its own dress part, and a fresh copy goes to
                // AccessoriesMenager. currentAccessories is cleared first, and the code then reads
                // the new instance from it, so InstantiateCurrentAccessoriesForPlaceing must set
                // it.
                GlobalVariables.typeOfDressPart = a.placedOnDressPart;              
                GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
                GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(a);
                GlobalVariables.currentAccessories = null;
                GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().InstantiateCurrentAccessoriesForPlaceing(true, false); 

                // The new object takes the saved rotationForLerping and local position.
                GlobalVariables.currentAccessories.refToModel.transform.rotation = a.rotationForLerping;
                


                GlobalVariables.currentAccessories.refToModel.transform.localPosition = a.position;

              
		   
                tempList.Add(GlobalVariables.currentAccessories);
                

		   }
    
		   // The collections are rebuilt from the new instances after the loop because the
		   // dictionary is being enumerated; the keys become the new model names.
		   dicOfAccessories.Clear();
		   lisOfAccessories.Clear();
		   foreach(Accessories accForTempList in tempList)
               {
                   dicOfAccessories.Add(accForTempList.refToModel.name, accForTempList);
                   lisOfAccessories.Add(accForTempList);
               }
		   GlobalVariables.currentAccessories = null;
		   GlobalVariables.dress.currentAccesoriesForPlaceing = null;
	   
		}
	   
  
	   // Ends with the belt selected and puts the camera's currentLookAt straight on the belt
	   // collider's centre, so the view starts there without easing; the belt model needs a
	   // Collider for this.
	   GlobalVariables.typeOfDressPart = "DressBelts";

	   if(belt != null && belt.refToModel != null)
	   {
          Vector3 center = belt.refToModel.transform.GetComponent<Collider>().bounds.center;
         
          GameObject.Find("ScriptsHolder").GetComponent<CameraMenager>().currentLookAt = center;

	   }
        
    }


    //return index for current Material  for selected dress part
    public int ReturnIdForMaterialPart(string materialPart)
    {
        // A selected accessory's material takes priority over the selected dress part's, and the
        // chosen material is kept in currentMaterialForEditing.
        if (GlobalVariables.currentAccessories == null)
        {
            currentMaterialForEditing = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat;
        }
        else
        {
            currentMaterialForEditing = GlobalVariables.currentAccessories.refToDressMat;
        }
        int index = -1;
        // RedColor, GreenColor and BlueColor read color1, color2 and color3; an unknown key leaves
        // -1.
        switch( materialPart )
        {
            case "RedColor":
                index = this.currentMaterialForEditing.color1.id;
                break;
            case "GreenColor":
                index = this.currentMaterialForEditing.color2.id;
                 break;
            case "BlueColor":
                index = this.currentMaterialForEditing.color3.id;
                 break;
            case "Pattern":
                index = this.currentMaterialForEditing.id;
                break;
			case "Detail":
			index = currentMaterialForEditing.detailMap.id;
			break;
        }

        return index;
    }

    
   public void RemoveFromList(string nameOfAcc)
   {
   
       // Only the dictionary entry is removed; lisOfAccessories keeps the item.
       dicOfAccessories.Remove(nameOfAcc);
   }

   public int ReturnIndexForAccessories(string accName)
   {
       int m = -1;
       
       // The loop does not stop at a match, so the last matching index wins; for example, names a,
       // b, a with accName a give 2, and no match gives -1.
       for(int i = 0; i < lisOfAccessories.Count; i++)
       {
           if(lisOfAccessories[i].refToModel.name == accName)
           {
               m = i;
           }
       }

       return m;
   }


    //set the dress bottom for this design
    public void SetDressBottom( DressBottom db)
    {
        // The pattern is taken from the old bottom when there is one, or else from the new
        // bottom's own material.
        Pattern pattern = new Pattern();
        //set the required part of dress in this case dress bottom will have the material as it is previous one 
        if (dressBottom != null)
        {
            dressBottom.Hide();
            pattern.SetValues(dressBottom.refToDressMat);
        }
        else
        {
            pattern.SetValues(db.refToDressMat);
        }

        // After the textures load, the new part's maps, material and AO intensity replace those in
        // the copied pattern, while its other values stay.
        db.LoadTextures_AO_N();
        pattern.LoadTextures();

        dressBottom = db;
        pattern.normalMap = db.normalMap;
        pattern.ambientOcclusionMap = db.ambientOcclusionMap;
        pattern.material = db.refToMaterial;
        pattern.aoIntensity = db.aoIntensity;
        pattern.typeOfDress = "DressBottoms";
       
        
        dressBottom.SetRefToDressMaterial(pattern);
        dressBottom.Show();
      
       
    }

    //set the dress top for this design  
    public void SetDressTop( DressTop dt)
    {
       
        

       //set the top and make sleeves visible or not
        if (sleeveLeft == null)
        {
            // With no left sleeve yet, the top's first listed left sleeve is set, or null when the
            // top lists none. An existing sleeve is only shown or hidden, depending on whether the
            // top lists any left sleeves.
            if (dt.listLeftSleeves.Count != 0)
            {
                GlobalVariables.dress.SetLeftSleeve(dt.listLeftSleeves[0]);
            }
            else
            {
                GlobalVariables.dress.SetLeftSleeve(null);
            }

        }
        else
        {
            if (dt.listLeftSleeves.Count != 0)
            {
                sleeveLeft.Show();
            }
            else
            {
                 GlobalVariables.dress.sleeveLeft.Hide();
            }

        }



        // The right sleeve follows the same rule, using listRightSleeves.
        if (sleeveRight == null)
        {
            if (dt.listRightSleeves.Count != 0)
            {
                GlobalVariables.dress.SetRightSleeve(dt.listRightSleeves[0]);
            }
            else
            {
                GlobalVariables.dress.SetRightSleeve(null);
            }
        }
        else
        {
            if (dt.listRightSleeves.Count != 0)
            {
                sleeveRight.Show();
            }
            else
            {
                  GlobalVariables.dress.sleeveRight.Hide();
            }
        }


       // Colours and pattern carry over from the previous top in the same way as for the bottom.
       Pattern pattern = new Pattern();
      
        if (dressTop != null)
        {
            pattern.SetValues(dressTop.refToDressMat);
            dressTop.Hide();
        }
        else
        {
            pattern.SetValues(dt.refToDressMat);
        }

        dt.LoadTextures_AO_N();
        pattern.LoadTextures();

        dressTop = dt;
        pattern.normalMap = dressTop.normalMap;
        pattern.ambientOcclusionMap = dressTop.ambientOcclusionMap;
        pattern.material = dressTop.refToMaterial;
        pattern.aoIntensity = dressTop.aoIntensity;
        pattern.typeOfDress = "DressTops";
       
        
        dressTop.SetRefToDressMaterial(pattern);
        dressTop.Show();

    }

	//set the belt for design
	public void SetBelt(Belt b){
		// Same carry-over as the bottom: the old belt's pattern if a belt exists, otherwise the
		// new belt's own.
		Pattern pattern = new Pattern();
       
		if(belt != null){
			pattern.SetValues(belt.refToDressMat);
			belt.Hide();
		}
        else
        {
             pattern.SetValues(b.refToDressMat);
        }

        b.LoadTextures_AO_N();
        pattern.LoadTextures();

		belt = b;
        pattern.normalMap = belt.normalMap;
        pattern.ambientOcclusionMap = belt.ambientOcclusionMap;
        pattern.material = belt.refToMaterial;
        pattern.aoIntensity = belt.aoIntensity;
        pattern.typeOfDress = "DressBelts";
       
        
		belt.SetRefToDressMaterial(pattern);
		belt.Show();

	}

	//set the left sleeve for the design
	public void SetLeftSleeve(Sleeve ls){

        // pattern stays null only when there is no current sleeve and ls is null, and then nothing
        // new is set.
        Pattern pattern = null;

        if (sleeveLeft != null)
        {
            pattern = new Pattern();
            pattern.SetValues(sleeveLeft.refToDressMat);
            sleeveLeft.Hide();
        }
        else if(ls != null)
        {
            pattern = new Pattern();
            pattern.SetValues(ls.refToDressMat);
          
        }

        if (ls != null && pattern != null)
        {

            ls.LoadTextures_AO_N();
            pattern.LoadTextures();

            sleeveLeft = ls;
            pattern.normalMap = sleeveLeft.normalMap;
            pattern.ambientOcclusionMap = sleeveLeft.ambientOcclusionMap;
            pattern.material = sleeveLeft.refToMaterial;
            pattern.aoIntensity = sleeveLeft.aoIntensity;
            pattern.typeOfDress = "DressLeftSleeves";
            sleeveLeft.Show();
            sleeveLeft.SetRefToDressMaterial(pattern);
           
           
           
          
           
        }

        // Passing null keeps the old reference in sleeveLeft but leaves it hidden;
        // GetSplineWalkers and ShowHideButtonsForSleeves then go by its show flag.
        if (ls == null)
        {
                if (sleeveLeft != null)
                {
                    sleeveLeft.Hide();
                }
                
        }
       	 
	}

	//set the right sleeve for the design
	public void SetRightSleeve(Sleeve rs){


        // A null rs with an existing sleeve hides it in the first branch and keeps the reference,
        // matching the left side.
        Pattern pattern = null;
        if (sleeveRight != null)
        {
            pattern = new Pattern();
            pattern.SetValues(sleeveRight.refToDressMat);
            sleeveRight.Hide();
            
        }
        else if(rs != null)
        {
            pattern = new Pattern();
            pattern.SetValues(rs.refToDressMat);
        
        }


        if (rs != null && pattern != null)
        {

            rs.LoadTextures_AO_N();
            pattern.LoadTextures();

            
            sleeveRight = rs;
            pattern.normalMap = sleeveRight.normalMap;
            pattern.ambientOcclusionMap = sleeveRight.ambientOcclusionMap;
            pattern.material = sleeveRight.refToMaterial;
            pattern.aoIntensity = sleeveRight.aoIntensity;
            pattern.typeOfDress = "DressRightSleeves";
            sleeveRight.SetRefToDressMaterial(pattern);
            sleeveRight.Show();
		}
		
	}
}
