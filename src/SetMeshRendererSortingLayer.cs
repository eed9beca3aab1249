/*
 * Copies the serialized sorting layer name and order onto this object's MeshRenderer whenever the
 * inspector validates the component or FixRenderer is called.
 */
using UnityEngine;

public class SetMeshRendererSortingLayer : MonoBehaviour {

	[SerializeField]
	private string sortingLayerName;
	[SerializeField]
	private int sortingOrder;

	public SetMeshRendererSortingLayer(){ }

	public void Start () {
	}

	public void FixRenderer(){
		
		MeshRenderer mRenderer = GetComponent<MeshRenderer> ();

		mRenderer.sortingLayerName = sortingLayerName;
		mRenderer.sortingOrder = sortingOrder;
	}

	void OnValidate(){
		FixRenderer ();
	}
}
