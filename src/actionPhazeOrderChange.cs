/*
 * At start, finds each descendant whose name begins with "T" or "H". For every object under it
 * named front, back or hend, it sets the tk2dSprite sorting order and layer from the serialized
 * values for that kind.
 */
using UnityEngine;

public class ActionPhazeOrderChange : MonoBehaviour
{
	[SerializeField] private SortLayers _layerH;
	[SerializeField] private SortLayers _layerTHeand;
	[SerializeField] private SortLayers _layerTFront;
	
	[Space(10)]
	[SerializeField] private int _orderForntT;
	[SerializeField] private int _orderBackT;
	[SerializeField] private int _orderHeandT;
	
	[Space(10)]
	[SerializeField] private int _orderForntH;
	[SerializeField] private int _orderBackH;
	
	private string _objTipe;
	// Use this for initialization
	void Start ()
	{
		// GetComponentsInChildren includes this object itself, and a "T" or "H" object nested in
		// another is handled twice, so the inner pass wins; an empty name makes Substring throw.
		Transform[] allChildren = this.gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in allChildren)
		{
			GameObject go = child.gameObject;

			switch (go.name.Substring(0,1)) 
			{
			case "T":
				// _objTipe is set before ChangeChildrenLayers() runs, so each child is laid out with its own kind.
				_objTipe = "T";
				ChangeChildrenLayers(go, _orderForntT, _orderBackT, _orderHeandT);
				break;
			case "H":
				_objTipe = "H";
				ChangeChildrenLayers(go, _orderForntH, _orderBackH);
				break;
			default:
				break;
			}
						
		}

	}
	
	void ChangeChildrenLayers(GameObject parent,	int front = 0	, int back = 0, int heand = 0)
	{	
		Transform[] allChildren = parent.GetComponentsInChildren<Transform>();
		
		foreach (Transform child in allChildren)
		{
			ChangeLere(child.gameObject, front, back, heand);
		}		
	}
	
	void ChangeLere(GameObject child, int front = 0	, int back = 0, int heand = 0)
	{
		string nameObj = child.name;
		// The layer is applied to every visited object, so any name not matched below, including
		// the "T" or "H" object itself, is moved to the Default layer.
		SortLayers _layer = SortLayers.Default;
		if(nameObj == "front" || nameObj == "Front") 
		{
			if(_objTipe == "T"){
				_layer = _layerTFront;
			}else if(_objTipe == "H"){
				_layer = _layerH;
			}
			
			SortLayersChange.ChangeTk2DSpriteOrder(child.gameObject.GetComponent<tk2dSprite>(), front);
		}
		
		else if(nameObj == "back" || nameObj == "Back")
		{
			if(_objTipe == "T"){
				_layer = _layerTHeand;
			}else if(_objTipe == "H"){
				_layer = _layerH;
			}
			SortLayersChange.ChangeTk2DSpriteOrder(child.gameObject.GetComponent<tk2dSprite>(), back);
		}
		else if(nameObj == "hend" || nameObj == "Hend")
		{
			if(_objTipe == "T"){
				_layer = _layerTHeand;
			}
			SortLayersChange.ChangeTk2DSpriteOrder(child.gameObject.GetComponent<tk2dSprite>(), heand);
		}		
		
		
		SortLayersChange.ChangeTk2DSpriteLayer(child.gameObject.GetComponent<tk2dSprite>(), _layer);
	}
}
