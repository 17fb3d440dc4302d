using UnityEngine;

[System.Serializable]
public class animMe : MonoBehaviour {
	/// <summary>
	/// Picks one cell of a columnSize x rowSize sprite sheet from elapsed time; e.g. FPS 10, 4
	/// columns, time 0.55s gives index 5, cell (1,1). totalFrames must be nonzero.
	/// </summary>
	public void aniSprite(int columnSize, int rowSize, int colFrameStart, int rowFrameStart, int totalFrames, int FPS){
		var index = (int)(Time.time*FPS);
		index = index % totalFrames;

		//size of every tile
		var  size = new Vector2(1.0f/columnSize, 1.0f/rowSize);
		//split into horizontal and vertical index
		var uIndex = index % columnSize;
		// Integer division gives the row; frames fill left to right, then top to bottom.
		var vIndex = index / columnSize;
		//build offset
		//v coordinate is the bottom of the image in opengl so we need to invert.
		var offset = new Vector2((uIndex+colFrameStart)*size.x, 1.0f - size.y - (vIndex+rowFrameStart)*size.y);
		GetComponent<Renderer>().material.mainTextureOffset = offset;
		GetComponent<Renderer>().material.mainTextureScale=size;
	}
}
