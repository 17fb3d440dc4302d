/*
 * Runs a 20-by-10 colour-block infection game. drawBoard spawns 200 tagged blocks. A click on a
 * block that borders the infected area starts flood fills that retag matching same-colour regions
 * as "infekted". The block tag is the shared state that checkInfektable, floodFill, infekt and
 * countInfekted read or write, and each block's name carries its list index so it can be parsed
 * back. Input stays locked through blockBoard until the fills finish, then a move is spent and win
 * or loss is checked.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class OLD_MainGame : MonoBehaviour
{
	public GameObject objectPrefab;
	public Sprite infektedBlock;
	public Sprite selectedBlock;
	/// <summary>
	/// Row-major list of block objects, where index equals row times 20 plus column; for example,
	/// index 89 is row 4, column 9.
	/// </summary>
	public Array blocks = new Array();
	public int blockSize = 40;
	public int minRand = 1;
	public int maxRand = 6;
	public int virusMoves = 21;
	public int gameTimer;
	/// <summary>
	/// Index of the block that drawBoard forces to be infected.
	/// </summary>
	public int infektStart = 89;
	public float wait = 0.2f;
	public Transform explosion;
	public GUISkin guiSkin;
	public GameObject fader;
	public string MENUS;
	public string YOULOST = " ---------------------- ";
	public GameObject youLost;
	public GameObject revenge;
	public Button2D revengeButton;
	public GameObject quitRevenge;
	private int amount;
	private GameObject currentBlock;
	private RaycastHit hit;
	private SpriteManager spm;
	private string winLoseLabel = string.Empty;
	private Array totalInfekted = new Array();
	private bool blockBoard;
	private Array dangerBlock = new Array();
	private Array explosionsContainer = new Array();
	private bool playing;
	private float offsetTime;
	private bool showGui;
	/// <summary>
	/// Count of floodFill coroutines that passed their first check and have not yet finished;
	/// collectInfektable waits for it to reach zero.
	/// </summary>
	private int fillsRunning;
	public virtual void Awake() { revengeButton.AddEventListener("press", delegate { this.ReplayGame(); }); }
	public virtual void ReplayGame() { print("you cliked the button that's inside javascript"); }
	public virtual void Start()
	{
		drawBoard();
		this.fadefx("fadeout");
	}
	public virtual void startTimer()
	{
		offsetTime = Time.time;
		playing = true;
		showGui = true;
	}
	/// <summary>
	/// "fadeout" clears the fader over one second after a 0.1 s delay, then calls startTimer by
	/// name; the move to x 1000 at 1.2 s comes after that fade ends at 1.1 s. "fadein" moves the
	/// fader back to x 0 at once, fades it to 0.8, then calls guiToogle with 0. iTween finds the
	/// callbacks by method name, so renaming those methods stops the calls.
	/// </summary>
	public virtual void fadefx(string effect)
	{
		switch (effect)
		{
			case "fadein":
				iTween.FadeTo(fader, new Boo.Lang.Hash {
					{
						"delay", 0.5f
					}, {
						"alpha", 0.8f
					}, {
						"time", 1
					}, {
						"onComplete", "guiToogle"
					}, {
						"oncompleteparams", 0
					}, {
						"oncompletetarget", this.gameObject
					}
				});
				iTween.MoveTo(fader, new Boo.Lang.Hash {
					{
						"delay", 0
					}, {
						"x", 0
					}, {
						"time", 0.1f
					}
				});
				break;
			case "fadeout":
				iTween.FadeTo(fader, new Boo.Lang.Hash {
					{
						"delay", 0.1f
					}, {
						"alpha", 0
					}, {
						"time", 1
					}, {
						"onComplete", "startTimer"
					}, {
						"oncompletetarget", this.gameObject
					}
				});
				iTween.MoveTo(fader, new Boo.Lang.Hash {
					{
						"delay", 1.2f
					}, {
						"x", 1000
					}, {
						"time", 0.1f
					}
				});
				break;
		}
	}
	public virtual void inGameMenu(string menu)
	{
		switch (menu)
		{
			case "pause":
				break;
			// Slides the lost banner, revenge and quit objects in with staggered delays of 0.9, 1
			// and 1.1 seconds.
			case "lost":
				iTween.MoveTo(youLost, new Boo.Lang.Hash {
					{
						"delay", 0.9f
					}, {
						"x", 255
					}, {
						"y", -50
					}, {
						"time", 0.85f
					}
				});
				iTween.MoveTo(revenge, new Boo.Lang.Hash {
					{
						"delay", 1
					}, {
						"x", 230
					}, {
						"y", -120
					}, {
						"time", 0.7f
					}
				});
				iTween.MoveTo(quitRevenge, new Boo.Lang.Hash {
					{
						"delay", 1.1f
					}, {
						"x", 65
					}, {
						"y", -275
					}, {
						"time", 0.7f
					}
				});
				break;
			case "win":
				break;
		}
	}
	public virtual void guiToogle(int n)
	{
		if (n == 0) { showGui = false; } else
		{
			showGui = true;
		}
	}
	public virtual void OnGUI()
	{
		GUI.skin = guiSkin;
		if (playing)
		{
			GUI.Label(new Rect(20, 15, 300, 150), ("VIRUS:") + (virusMoves));
			GUI.Label(new Rect(20, 45, 300, 150), ("TIME:") + (gameTimer));
			GUI.Label(new Rect(300, 45, 300, 150), (":") + (winLoseLabel));
		}
	}
	public virtual void tester() { print("called from revenge in javascript"); }
	/// <summary>
	/// Scales a colour number by 128, so colour 3 gives 384; the result is passed to AddSprite.
	/// </summary>
	public virtual int setBlock(int n) { return 128 * n; }
	public virtual void drawBoard()
	{
		blocks.Clear();
		GameObject spriteManager = GameObject.Find("SpriteManager");
		spm = spriteManager.GetComponent("LinkedSpriteManager") as SpriteManager;
		// Rows outer and columns inner, so amount equals h times 20 plus w, matching the index
		// maths used elsewhere.
		for (int h = 0; h < 10; h++)
		{
			for (int w = 0; w < 20; w++)
			{
				// Integer Range excludes its upper bound, so minRand 1 and maxRand 6 give colours
				// 1 to 5.
				int randColor = UnityEngine.Random.Range(minRand, maxRand);
				int col = w % 20;
				int row = h % 10;
				GameObject blockInstance = Object.Instantiate(objectPrefab, new Vector3((w * blockSize) - 380, ((h * blockSize) - 220), 0), Quaternion.identity) as GameObject;
				// The name encodes index, column and row, for example "block_89_9_4"; click
				// handling and collectInfektable split it on "_" to read the index back.
				blockInstance.name = ("block_") + (amount) + ("_") + (col) + ("_") + (row);
				blockInstance.transform.parent = this.transform;
				this.blocks.Add(blockInstance);
				currentBlock = blocks[amount] as GameObject;
				switch (randColor)
				{
					case 1: currentBlock.tag = "infekted"; break;
					case 2: currentBlock.tag = "cyan"; break;
					case 3: currentBlock.tag = "yellow"; break;
					case 4: currentBlock.tag = "orange"; break;
					case 5: currentBlock.tag = "red"; break;
					case 6: currentBlock.tag = "purple"; break;
					case 7: currentBlock.tag = "black"; break;
				}
				// The start block gets the colour-1 sprite whatever colour was rolled.
				if (amount != infektStart)
				{
					spm.AddSprite(blocks[amount] as GameObject, blockSize, blockSize, setBlock(randColor), 0, 128, 128);
				}
				if (amount == infektStart)
				{
					currentBlock.tag = "infekted";
					infektedBlock = spm.AddSprite(blocks[infektStart] as GameObject, blockSize, blockSize, setBlock(1), 0, 128, 128);
				}
				amount++;
			}
		}
	}
	/// <summary>
	/// Returns true when any existing edge neighbour is tagged "infekted". Bounds checks skip
	/// missing sides: index 20 is column 0, row 1, so only right, bottom and top (index 0) are
	/// looked at.
	/// </summary>
	public virtual bool checkInfektable(int blockIndex)
	{
		bool infektable = false;
		int col = blockIndex % 20;
		int row = blockIndex / 20;
		string leftBlock = string.Empty;
		string rightBlock = string.Empty;
		string topBlock = string.Empty;
		string bottomBlock = string.Empty;
		if (col != 0) { leftBlock = (blocks[blockIndex - 1] as GameObject).tag; }
		if (col < 19) { rightBlock = (blocks[blockIndex + 1] as GameObject).tag; }
		if (row < 9) { bottomBlock = (blocks[blockIndex + 20] as GameObject).tag; }
		if (row != 0) { topBlock = (blocks[blockIndex - 20] as GameObject).tag; }
		if (bottomBlock == "infekted" || topBlock == "infekted" || leftBlock == "infekted" || rightBlock == "infekted") { infektable = true; }
		return infektable;
	}
	public virtual IEnumerator collectInfektable(RaycastHit block, int blockIndex)
	{
		// Blocks are gathered before any fill runs, so they are the clicked colour's blocks
		// already touching the infected area at click time.
		string currColor = block.transform.tag;
		dangerBlock.Clear();
		for (int h = 0; h < blocks.length; h++)
		{
			bool infektable = checkInfektable(h);
			if ((blocks[h] as GameObject).tag == currColor && infektable)
			{
				dangerBlock.Add(blocks[h]);
			}
		}
		// StartCoroutine runs floodFill up to its first yield at once, so fillsRunning is raised
		// before the wait loop below reads it.
		StartCoroutine(floodFill(blockIndex));
		for (int n = 0; n < dangerBlock.length; n++)
		{
			string name = (dangerBlock[n] as GameObject).name;
			string[] nameSplit = name.Split(("_")[0]);
			int selBlock = UnityBuiltins.parseInt(nameSplit[1]);
			// Staggers each further fill by wait seconds.
			yield return new WaitForSeconds(wait);
			StartCoroutine(floodFill(selBlock));
		}
		// Unlocks input and spends a move once every fill has ended, so the result counts them all.
		while (fillsRunning > 0) { yield return null; }
		blockBoard = false;
		this.updateScore();
	}
	/// <summary>
	/// Also refreshes totalInfekted, which checkWinLoseState reads for its 200-block test.
	/// </summary>
	public virtual int countInfekted()
	{
		int count;
		totalInfekted.Clear();
		for (int h = 0; h < blocks.length; h++)
		{
			if ((blocks[h] as GameObject).tag == "infekted")
			{
				totalInfekted.Add(blocks[h]);
			}
		}
		count = totalInfekted.length;
		return count;
	}
	public virtual void updateScore()
	{
		// Moves stop at zero; the state is checked either way.
		if (virusMoves != 0)
		{
			--virusMoves;
			this.checkWinLoseState();
		}
		else
		{
			this.checkWinLoseState();
		}
	}
	public virtual void checkWinLoseState()
	{
		// 200 is the full 20-by-10 board. Losing means moves ran out with a block still clean;
		// winning needs every block infected at any move count.
		if (virusMoves == 0 && totalInfekted.length != 200)
		{
			winLoseLabel = "YOU LOST";
			blockBoard = true;
			playing = false;
			this.fadefx("fadein");
			this.inGameMenu("lost");
		}
		if (virusMoves >= 0 && totalInfekted.length == 200)
		{
			winLoseLabel = "YOU WIN";
			blockBoard = true;
			playing = false;
		}
	}
	public virtual void getIndex(GameObject block)
	{
	}
	public virtual GameObject getBlockAtIndex(int index) { return blocks[index] as GameObject; }
	public virtual IEnumerator delay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}
	/// <summary>
	/// Infects the block, then starts another floodFill after a wait for each neighbour that had
	/// the block's original colour. currColor is read before infekt retags the block, so neighbours
	/// are compared with the old colour. An infected block returns before the counter rises, which
	/// ends the spread.
	/// </summary>
	public virtual IEnumerator floodFill(int blockIndex)
	{
		GameObject block = getBlockAtIndex(blockIndex);
		if (block.transform.tag == "infekted") { yield break; }
		fillsRunning++;
		string currColor = block.transform.tag;
		int col = blockIndex % 20;
		int row = blockIndex / 20;
		this.infekt(block, blockIndex);
		yield return new WaitForSeconds(wait);
		if (col != 0 && currColor == getBlockAtIndex(blockIndex - 1).tag)
		{
			yield return new WaitForSeconds(wait);
			this.infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex - 1));
		}
		if (col < 19 && currColor == getBlockAtIndex(blockIndex + 1).tag)
		{
			yield return new WaitForSeconds(wait);
			this.infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex + 1));
		}
		if (row != 0 && currColor == getBlockAtIndex(blockIndex - 20).tag)
		{
			yield return new WaitForSeconds(wait);
			this.infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex - 20));
		}
		if (row < 9 && currColor == getBlockAtIndex(blockIndex + 20).tag)
		{
			yield return new WaitForSeconds(wait);
			this.infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex + 20));
		}
		fillsRunning--;
	}
	/// <summary>
	/// Leaves an already infected block untouched. Otherwise it spawns an explosion at z minus 1
	/// from the block, retags it, gives it the colour-1 sprite and recounts.
	/// </summary>
	public virtual void infekt(GameObject block, int blockIndex)
	{
		if (block.transform.tag == "infekted") { return; }
		GameObject exInstance = (Object.Instantiate(explosion, block.transform.position + new Vector3(0, 0, -1), Quaternion.AngleAxis(-90, Vector3.right)) as Transform).gameObject;
		explosionsContainer.Add(exInstance);
		block.transform.tag = "infekted";
		spm.AddSprite(blocks[blockIndex] as GameObject, blockSize, blockSize, setBlock(1), 0, 128, 128);
		this.countInfekted();
	}
	/// <summary>
	/// Whole seconds since startTimer, truncated.
	/// </summary>
	public virtual void updateTimer() { gameTimer = (int)(Time.time - offsetTime); }
	public virtual void Update()
	{
		if (playing)
		{
			this.updateTimer();
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		// Clicks are ignored while blockBoard is set, that is during fills and after the game
		// ends.
		if (Input.GetButtonDown("Fire1") && blockBoard == false)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 200))
			{
				if (hit.transform.tag != "infekted")
				{
					string name = hit.transform.name;
					// The parts are "block", index, column and row.
					string[] nameSplit = name.Split(("_")[0]);
					int selBlock = UnityBuiltins.parseInt(nameSplit[1]);
					int col = UnityBuiltins.parseInt(nameSplit[2]);
					int row = UnityBuiltins.parseInt(nameSplit[3]);
					bool infektable = checkInfektable(selBlock);
					if (infektable)
					{
						// Locks input before the fills start; collectInfektable clears it once
						// they end.
						blockBoard = true;
						StartCoroutine(collectInfektable(hit, selBlock));
					}
				}
			}
		}
	}
	public virtual void Main() {}
}
