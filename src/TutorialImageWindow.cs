using UnityEngine;

public class TutorialImageWindow : MonoBehaviour {
	public GameObject handclick;
	public GameObject nohandclick;
	public Transform handclicktp;
	public Transform nohandclicktp;

	/// <summary>
	/// hand picks the hand or the no-hand image and high picks its vertical offset; everything is
	/// hidden first so only one image shows.
	/// </summary>
	public void setImage(bool hand,bool high){
		setImagedel ();
		if (hand) {
			if(high){
				handclicktp.localPosition = new Vector3(0f,100f,0f);
				handclick.SetActive (true);
			}else{
				handclicktp.localPosition = new Vector3(0f,-50f,0f);
				handclick.SetActive (true);
			}
		} else {
			if(high){
				nohandclicktp.localPosition = new Vector3(0f,50f,0f);
				nohandclick.SetActive (true);
			}else{
				nohandclicktp.localPosition = new Vector3(0f,-50f,0f);
				nohandclick.SetActive (true);
			}

		}
	}
	public void setImagedel(){
		handclick.SetActive (false);
		nohandclick.SetActive (false);
	}
}
