/*
 * A deliverable postcard that owns a PostcardModel and the front child on which painting happens.
 * Awake binds both from the children, and AttachPostcardModel rebinds them to a new model.
 * SlideOnTable starts the toolset's signet coroutine with the slide and its crayon coroutine when
 * the slide tween ends.
 */
using UnityEngine;

public class Postcard: IDeliverable {

    public PostcardType postcardType;
    PostcardModel _postcardModel;

    GameObject drawModel;

    public PostcardModel postcardModel { get { return _postcardModel; } private set { _postcardModel = value; } }

    public bool hasDraw  { get; set; }

    
	void Awake()
    {
        hasDraw = false;
        postcardModel = GetComponentInChildren<PostcardModel>();
        // Requires a PostcardModel child holding a child of this exact name, or Awake throws.
        drawModel = postcardModel.transform.FindChild("3D_minigame_pc_card_front").gameObject;
    }


    public override void RemoveLightProbe() { 
        if(postcardModel != null)
        {
            // Skips inactive children, as GetComponentsInChildren does by default.
            ChangeMaterialForMap[] mats = postcardModel.GetComponentsInChildren<ChangeMaterialForMap>();
            foreach (ChangeMaterialForMap mat in mats)
          {  
              mat.ChangeMaterial();
          }
        }
    }
    
    public void AttachPostcardModel(PostcardModel aPostcardModel)
    {
        this.postcardModel = aPostcardModel;
        // Detaching first makes the scale of one a world scale; position and rotation are then
        // matched to the postcard.
        this.postcardModel.transform.parent = null;
        this.postcardModel.transform.localScale = Vector3.one;
        this.postcardModel.transform.parent = this.transform;
        this.postcardModel.transform.position = this.transform.position;
        this.postcardModel.transform.rotation = this.transform.rotation;
        // drawModel must move to the new model's front, or painting would target the old one.
        drawModel = this.postcardModel.transform.FindChild("3D_minigame_pc_card_front").gameObject;
    }

    public override void DisplayStamp(AnimalType animalType)
    {
        if (postcardModel != null)
        {
            postcardModel.DisplayStamp(animalType);
        }
    }

    public void SlideOnTable() {
        LeanTweenParams pars = new LeanTweenParams();
        pars.easeType = LeanTweenType.easeInBack;
        pars.onComplete = "OnSlideInDone";
        pars.onCompleteTarget = gameObject;
        LeanTween.moveLocal(gameObject, Vector3.zero, 0.8f, pars.ToHash());
        DrawPostcardToolset.drawPostcardToolset.StartSignetSlideInCoroutine();
    }

    void OnSlideInDone() {
        DrawPostcardToolset.drawPostcardToolset.StartCrayonSlideInCoroutine();
    }

    public void SlideOutTable() {
        LeanTweenParams pars = new LeanTweenParams();
        pars.easeType = LeanTweenType.easeInBack;
        // From local y 0 this tweens to y -1.5 over 0.8 s, with x and z unchanged.
        Vector3 newLocalPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 1.5f, transform.localPosition.z);
        LeanTween.moveLocal(gameObject, newLocalPosition, 0.8f, pars.ToHash());
    }

    public PostcardCanvas AddPaintingComponent() {
        // Each call adds another PostcardCanvas to the front.
        return drawModel.AddComponent<PostcardCanvas>();
    }

    public void DestroyPaintingComponent() {
        drawModel.GetComponent<PostcardCanvas>().Dispose();
    }
    

}
