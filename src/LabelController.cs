/*
 * Routes on-screen text labels to one of eight screen anchors. Each anchor has a
 * LabelPriorityController that pairs a queue of LabelData with the LabelDisplayController found
 * under that anchor's transform. showLabel picks the queue by the label's Anchor and creates the
 * list on first use. It appends the label and re-sorts the list by ascending CurrentPriority. It
 * then starts the head of the queue if nothing is shown, or interrupts the shown label when the
 * new one asks to. Awake must build the controllers before Start links each display back to this
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class LabelController : MonoBehaviour {

	[System.Serializable]
	public class LabelAnchorTransforms{
		/// <summary>
		/// Inspector-set roots for the eight anchors; Awake builds a controller from each, so each
		/// must be non-null and carry a LabelDisplayController on itself or a child.
		/// </summary>
		public Transform CenterAnchor, CenterLeftAnchor, CenterRightAnchor,
		TopLeftAnchor, TopRightAnchor,
		BottomLeftAnchor, BottomRightAnchor,
		BottomCenterAnchor;

	}

	/// <summary>
	/// Position a LabelData targets; addLabelToQueue maps each listed value to the controller of
	/// the same position, and a value outside its switch is silently dropped.
	/// </summary>
	public enum LabelAnchors{
		Center,
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopRight, 
		CenterRight, 
		BottomRigth,
		BottomCenter
	}

	/// <summary>
	/// Size presets; LabelData defaults to MEDIUM_SIZE, and nothing in this file clamps a size to
	/// the MIN_SIZE..MAX_SIZE range.
	/// </summary>
	public const int MAX_SIZE = 120;
	public const int MIN_SIZE = 20;
	public const int LARGE_SIZE = 90;
	public const int MEDIUM_SIZE = 60;
	public const int SMALL_SIZE = 40;

	/// <summary>
	/// Lower numbers win: queues sort ascending by CurrentPriority, so HIGH_PRIORITY (10) goes
	/// ahead of MEDIUM_PRIORITY (30) and LOW_PRIORITY (50).
	/// </summary>
	public const int LOW_PRIORITY = 50;
	public const int MEDIUM_PRIORITY = 30;
	public const int HIGH_PRIORITY = 10;
	/// <summary>
	/// Values for LabelData's DisplayTime; the LabelData constructor defaults to
	/// SHORT_DISPLAY_TIME.
	/// </summary>
	public const float SHORT_DISPLAY_TIME = 3.0f;
	public const float LONG_DISPLAY_TIME = 7.0f;

	public LabelAnchorTransforms anchors;

	/// <summary>
	/// One per anchor, created in Awake; the queue inside each starts null and is created lazily by
	/// addLabelToQueue.
	/// </summary>
	private LabelPriorityController 	CenterAnchorPriorityController,
	CenterLeftAnchorPriorityController,
	CenterRightAnchorPriorityController,
	TopLeftAnchorPriorityController,
	TopRightAnchorPriorityController,
	BottomLeftAnchorPriorityController,
	BottomRightAnchorPriorityController,
	BottomCenterAnchorPriorityController;

	/// <summary>
	/// Creating these in Awake means they exist before any Start, this class's own included,
	/// dereferences them; each constructor also links its display back to its controller.
	/// </summary>
	void Awake(){
		CenterAnchorPriorityController 		= new LabelPriorityController(anchors.CenterAnchor);
		CenterLeftAnchorPriorityController 	= new LabelPriorityController(anchors.CenterLeftAnchor);
		CenterRightAnchorPriorityController = new LabelPriorityController(anchors.CenterRightAnchor);
		TopLeftAnchorPriorityController 	= new LabelPriorityController(anchors.TopLeftAnchor);
		TopRightAnchorPriorityController 	= new LabelPriorityController(anchors.TopRightAnchor);
		BottomLeftAnchorPriorityController 	= new LabelPriorityController(anchors.BottomLeftAnchor);
		BottomRightAnchorPriorityController = new LabelPriorityController(anchors.BottomRightAnchor);
		BottomCenterAnchorPriorityController = new LabelPriorityController(anchors.BottomCenterAnchor);
		
	}


	/// <summary>
	/// Runs after every Awake, so each controller and its LabelDisplay are already set when each
	/// display is handed a reference to this component.
	/// </summary>
	void Start () {
		CenterAnchorPriorityController.LabelDisplay.connectLabelController(this);
		CenterLeftAnchorPriorityController.LabelDisplay.connectLabelController(this);
		CenterRightAnchorPriorityController.LabelDisplay.connectLabelController(this);
		TopLeftAnchorPriorityController.LabelDisplay.connectLabelController(this);
		TopRightAnchorPriorityController.LabelDisplay.connectLabelController(this);
		BottomLeftAnchorPriorityController.LabelDisplay.connectLabelController(this);
		BottomRightAnchorPriorityController.LabelDisplay.connectLabelController(this);
		BottomCenterAnchorPriorityController.LabelDisplay.connectLabelController(this);
	}

	public void showLabel(LabelData label){
		addLabelToQueue(label);
	}

	//Private Functions

	/// <summary>
	/// Adds the label to queue.
	/// </summary>
	/// <param name="label">Label.</param>
	private void addLabelToQueue(LabelData label){
		// Each branch creates the queue on first use because LabelPriorityController leaves
		// labelList null, then hands off to the overload below.
		switch(label.Anchor){
			case LabelAnchors.BottomLeft:
				if(this.BottomLeftAnchorPriorityController.LabelList == null)
					this.BottomLeftAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(
					this.BottomLeftAnchorPriorityController,label);
				break;
			
			
			case LabelAnchors.BottomRigth:
				if(this.BottomRightAnchorPriorityController.LabelList == null)
					this.BottomRightAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(this.BottomRightAnchorPriorityController,label);
				break;

			case LabelAnchors.BottomCenter:
				if(this.BottomCenterAnchorPriorityController.LabelList == null)
					this.BottomCenterAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(this.BottomCenterAnchorPriorityController,label);
				break;
			
			case LabelAnchors.Center:
				if(this.CenterAnchorPriorityController.LabelList == null)
					this.CenterAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(this.CenterAnchorPriorityController,label);
				break;
			
			case LabelAnchors.CenterLeft:
				if(this.CenterLeftAnchorPriorityController.LabelList == null)
					this.CenterLeftAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(this.CenterLeftAnchorPriorityController,label);
				break;
			
			case LabelAnchors.CenterRight:
				if(this.CenterRightAnchorPriorityController.LabelList == null)
					this.CenterRightAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(this.CenterRightAnchorPriorityController,label);
				break;

			case LabelAnchors.TopLeft:
				if(this.TopLeftAnchorPriorityController.LabelList == null)
					this.TopLeftAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(this.TopLeftAnchorPriorityController,label);
				break;
			
			
			case LabelAnchors.TopRight:
				if(this.TopRightAnchorPriorityController.LabelList == null)
					this.TopRightAnchorPriorityController.LabelList = new List<LabelData>();
				addLabelToQueue(this.TopRightAnchorPriorityController,label);
				break;		
			
		}
	}

	private void addLabelToQueue(LabelPriorityController labelPriority, 
	                             LabelData labelToAdd){
		
		// The list is replaced by a new sorted copy; OrderBy is stable, so equal priorities keep
		// arrival order. Example: queue [10, 50], add 30, result [10, 30, 50].
		labelPriority.LabelList.Add(labelToAdd);
		labelPriority.LabelList = labelPriority.LabelList.OrderBy(x => x.CurrentPriority).ToList();

		if(labelPriority.LabelDisplay.CurrentLabelData != null){
			// A shown label is interrupted only when the newcomer sets KillCurrentLabel and its
			// priority number is no larger than the shown one: shown 30, new 10 with kill hides
			// and restarts; shown 10, new 30 only queues.
			if(labelToAdd.KillCurrentLabel && labelPriority.LabelDisplay.CurrentLabelData.CurrentPriority >= labelToAdd.CurrentPriority){
				labelPriority.LabelDisplay.HideLabel(true);
				// Shows the queue head, the lowest number in the queue, which is not necessarily
				// the label just added.
				showNextLabel(labelPriority);
			}
		}else{
			// Nothing on screen, so the head of the queue starts at once.
			showNextLabel(labelPriority);
		}
	}


	/// <summary>
	/// Plays the first label of the sorted queue without removing it; an empty queue does nothing.
	/// The list must already exist, because Count is read on it directly.
	/// </summary>
	public void showNextLabel(LabelPriorityController labelPriority){
		if(labelPriority.LabelList.Count > 0)
			labelPriority.LabelDisplay.AnimateLabel(labelPriority.LabelList[0]);
	}

	
}


/// <summary>
/// Holds one anchor's label queue together with the display found under that anchor.
/// </summary>
public class LabelPriorityController{
	
	public List<LabelData> labelList;
	private LabelDisplayController labelDisplay;


	public LabelPriorityController(Transform parent){


		// Searches the anchor and its children; if none is found, labelDisplay stays null and the
		// next line throws.
		labelDisplay = parent.GetComponentInChildren<LabelDisplayController>();
		labelDisplay.connectLabelPriorityController(this);
	}

	//Public Properties

	public List<LabelData> LabelList{
		get{
			return this.labelList;
		}set{
			this.labelList = value;
		}
	}

	public LabelDisplayController LabelDisplay{

		get{
			return this.labelDisplay;
		}set{
			this.labelDisplay = value;
		}
	}
}



/// <summary>
/// Settings for one label; only UseAlphaTween and CurrentSize can be changed after construction.
/// </summary>
public class LabelData{
	private LabelController.LabelAnchors anchor;
	private bool killCurrentLabel;
	
	private bool useShake, useAlphaTween, useScaleTween, usePositionTween;

	private int currentPriority, currentSize;
	private Color currentColor;
	private string currentText;

	private float displayTime, animationTime;



	/// <summary>
	/// Text and color are required; the defaults give a centred, medium-size, low-priority label
	/// with the short display time, an alpha tween only, no kill, and an animation time of 0.3.
	/// </summary>
	public LabelData(string text, Color color,LabelController.LabelAnchors anchor = LabelController.LabelAnchors.Center, 
	                 int size = LabelController.MEDIUM_SIZE, int priority = LabelController.LOW_PRIORITY, 
	                 float displayTime = LabelController.SHORT_DISPLAY_TIME,
	                 bool useAlphaTween = true, 
	                 bool useScaleTween = false,
	                 bool usePositionTween = false,
	                 bool useShake = false, 
	                 bool killCurrentLabel = false,
	                 float animationTime = 0.3f){

		this.currentText = text;
		this.anchor = anchor;
		this.currentSize = size;
		this.currentPriority = priority;
		this.displayTime = displayTime;
		this.currentColor = color;
		this.useAlphaTween = useAlphaTween;
		this.useScaleTween = useScaleTween;
		this.usePositionTween = usePositionTween;
		this.useShake = useShake;
		this.killCurrentLabel = killCurrentLabel;
		this.animationTime = animationTime;
	}

	public LabelController.LabelAnchors Anchor{
		get{return this.anchor;}
	}

	public bool KillCurrentLabel{
		get{return this.killCurrentLabel;}
	}

	public bool UseShake{
		get{return this.useShake;}
	}

	public bool UseAlphaTween{
		get{return this.useAlphaTween;}
		set{this.useAlphaTween = value;}
	}

	public bool UseScaleTween{
		get{return this.useScaleTween;}
	}

	public bool UsePositionTween{
		get{return this.usePositionTween;}
	}

	public int CurrentPriority{
		get{return this.currentPriority;}
	}

	public int CurrentSize{
		get{return this.currentSize;}
		set{this.currentSize = value;}
	}

	public Color CurrentColor{
		get{return this.currentColor;}
	}

	public string CurrentText{
		get{return this.currentText;}
	}

	public float DisplayTime{
		get{return this.displayTime;}
	}

	public float AnimationTime{
		get{return this.animationTime;}
	}




}
