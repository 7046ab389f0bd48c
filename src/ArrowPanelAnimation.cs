/*
 * Scrolls one material's texture every frame by Time.time times AnimationSpeed. It moves along V
 * when front is set and along U otherwise, and backward or ToLeft reverses the direction.
 */
using UnityEngine;

public class ArrowPanelAnimation : MonoBehaviour {
	
	public bool ToLeft;
	public bool backward;
	public bool front;
	public float offset;
	public int indexValue;
	public bool StartAnimation=true;
	public float AnimationSpeed=1f;
	
	
	void Update ()
	{
		if (!StartAnimation) return;

		offset = Time.time * AnimationSpeed;
		
		if (front){
			//Vertical (Top/Down) Manipulator
			if(backward)
			{
				offset*=-1;
			}
			// Only the V component is replaced and the current U is kept, so a horizontal offset
			// set elsewhere survives.
			GetComponent<Renderer>().materials[indexValue].mainTextureOffset = new Vector2(GetComponent<Renderer>().materials[indexValue].mainTextureOffset.x,offset);
			
			if (offset >= 10||offset <= -10) {offset=0;}


		}else{
			//Horizontal (Left/Right) Manipulator
			if(ToLeft)
			{
				offset*=-1;
			}
			GetComponent<Renderer>().materials[indexValue].mainTextureOffset = new Vector2(offset,GetComponent<Renderer>().materials[indexValue].mainTextureOffset.y);
			
			if (offset >= 10||offset <= -10) {offset=0;}


		}
	}
}
