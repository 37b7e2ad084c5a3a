using UnityEngine;
using System.Collections;

public class Board : MonoBehaviour {
	public float cellSize = 64f;
	public float stepTime = 0.2f;
	public bool paused;
	public bool touchEnabled;
	public System.Action OnSwap;
	
	private int columns = 7;
	private int rows = 7;
	private int[,] puzzle;
	private UISprite[,] cells;
	private Vector2 drag;
	
	/// <summary>
	/// False from a move until its last clear and fall are over.
	/// </summary>
	public bool IsStable {
		get;
		private set;
	}
	
	/// <summary>
	/// In pixels; GameController parks the board this far up before it slides in.
	/// </summary>
	public float height {
		get { return rows * cellSize; }
	}
	
	/// <summary>
	/// puzzle[r, c] is row r from the bottom and column c from the left; 0 is empty, 1..9 a colour.
	/// </summary>
	public void NewLevel(int columns, int rows, int[,] puzzle) {
		this.columns = columns;
		this.rows = rows;
		this.puzzle = puzzle;
		if(cells == null) {
			CreateCells();
		}
		IsStable = true;
		ShowCells();
	}
	
	public bool IsSolved() {
		foreach(int block in puzzle) {
			if(block != 0)
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// One cell object a place, named "column,row", that a drag reaches through its collider.
	/// </summary>
	void CreateCells() {
		cells = new UISprite[rows, columns];
		for(int r = 0; r < rows; r++) {
			for(int c = 0; c < columns; c++) {
				GameObject cell = new GameObject(c + "," + r);
				cell.transform.parent = transform;
				cell.transform.localPosition = new Vector3((c - (columns - 1) / 2f) * cellSize, (r - (rows - 1) / 2f) * cellSize, 0f);
				cell.AddComponent<Collider>();
				cells[r, c] = cell.AddComponent<UISprite>();
				
				int column = c, row = r;
				UIEventListener listener = UIEventListener.Get(cell);
				listener.onPress = (go, pressed) => {
					if(pressed)
						drag = new Vector2(0f, 0f);
					else
						Move(column, row);
				};
				listener.onDrag = (go, delta) => {
					drag.x += delta.x;
					drag.y += delta.y;
				};
			}
		}
	}
	
	/// <summary>
	/// The drag's longer axis picks the neighbour the block swaps with, block or empty; a drag from
	/// an empty cell or off the board does nothing and costs no move.
	/// </summary>
	void Move(int c, int r) {
		if(paused || !touchEnabled || !IsStable || (drag.x == 0f && drag.y == 0f))
			return;
		
		int c2 = c, r2 = r;
		if(System.Math.Abs(drag.x) >= System.Math.Abs(drag.y))
			c2 += System.Math.Sign(drag.x);
		else
			r2 += System.Math.Sign(drag.y);
		if(puzzle[r, c] == 0 || c2 < 0 || c2 >= columns || r2 < 0 || r2 >= rows)
			return;
		
		int block = puzzle[r, c];
		puzzle[r, c] = puzzle[r2, c2];
		puzzle[r2, c2] = block;
		ShowCells();
		
		IsStable = false;
		OnSwap();
		StartCoroutine(Settle());
	}
	
	/// <summary>
	/// All runs clear at once; in each column what stands above a cleared cell comes down one row for
	/// each cleared cell below it. Repeats until no run is left, each step showing for stepTime.
	/// </summary>
	IEnumerator Settle() {
		yield return new WaitForSeconds(stepTime);
		bool[,] runs = FindRuns();
		while(runs != null) {
			for(int r = 0; r < rows; r++) {
				for(int c = 0; c < columns; c++) {
					if(runs[r, c])
						puzzle[r, c] = 0;
				}
			}
			ShowCells();
			yield return new WaitForSeconds(stepTime);
			
			for(int c = 0; c < columns; c++) {
				int to = 0;
				for(int r = 0; r < rows; r++) {
					if(!runs[r, c])
						puzzle[to++, c] = puzzle[r, c];
				}
				while(to < rows)
					puzzle[to++, c] = 0;
			}
			ShowCells();
			yield return new WaitForSeconds(stepTime);
			runs = FindRuns();
		}
		IsStable = true;
	}
	
	/// <summary>
	/// Marks every run of three or more blocks of one colour in a row or a column; null when none.
	/// </summary>
	bool[,] FindRuns() {
		bool[,] runs = new bool[rows, columns];
		bool found = false;
		for(int r = 0; r < rows; r++) {
			for(int c = 0; c < columns; c++) {
				int block = puzzle[r, c];
				if(block == 0)
					continue;
				if(c + 2 < columns && puzzle[r, c + 1] == block && puzzle[r, c + 2] == block)
					runs[r, c] = runs[r, c + 1] = runs[r, c + 2] = found = true;
				if(r + 2 < rows && puzzle[r + 1, c] == block && puzzle[r + 2, c] == block)
					runs[r, c] = runs[r + 1, c] = runs[r + 2, c] = found = true;
			}
		}
		return found ? runs : null;
	}
	
	void ShowCells() {
		for(int r = 0; r < rows; r++) {
			for(int c = 0; c < columns; c++) {
				cells[r, c].spriteName = puzzle[r, c] == 0 ? "" : puzzle[r, c].ToString();
			}
		}
	}
}
