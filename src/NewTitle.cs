/*
 * Builds the title screen at start: it spawns the title prefab, then lays out a grid of coloured
 * tiles, each with a white text label. Every tile's position is taken from tiles already placed.
 * Row 0 and column 0 use posicionPrimerRoot. A later row starts below the column-0 tile of the row
 * above. A later column starts right of its left neighbour's width. Tiles must therefore be listed
 * so those neighbours exist first.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewTitle : MonoBehaviour {

    public Vector3 posicionPrimerRoot;
    public Transform TitlePosition;

    /// <summary>
    /// Jagged grid of spawned tiles indexed [fila][columna], allocated in Start as 3 rows of 4.
    /// </summary>
    GameObject[][] squares;
    List<Cuadrado> cuadrados;

    public float SquareSizeWidth = 6f;
    public float SquareSizeHeight = 5f;
    public float offSet = 0.5f;

    /// <summary>
    /// Tile description: grid cell, label text, tint, and how many widths (EspaciosQueOcupa) it
    /// spans horizontally.
    /// </summary>
    private class Cuadrado {
        public int fila, columna;
        public string text;
        public GameObject imagen;
        public Color _color;
        public int EspaciosQueOcupa;

        public Cuadrado(int fila, int columna, string text, GameObject imagen, Color _color, int EspaciosQueOcupa) {
            this.fila = fila;
            this.columna = columna;
            this.text = text;
            this.imagen = imagen;
            this._color = _color;
            this.EspaciosQueOcupa = EspaciosQueOcupa;
        }
    }

	void Awake () {
	
	}
	// Use this for initialization
	void Start () {
        cuadrados = new List<Cuadrado>();
        Instantiate(Resources.Load("Title/TitleRetina", typeof(GameObject)), TitlePosition.position, Quaternion.identity);

        cuadrados.Add(new Cuadrado(0, 0, "New game", null, Color.red, 1));
        cuadrados.Add(new Cuadrado(0, 1, "Continue", null, Color.grey, 1));

        cuadrados.Add(new Cuadrado(1, 0, "Credits", null, Color.blue, 1));
        cuadrados.Add(new Cuadrado(1, 1, "Rankigs", null, Color.green, 1));

        squares = new GameObject[3][];
        squares[0] = new GameObject[4];
        squares[1] = new GameObject[4];
        squares[2] = new GameObject[4];

        foreach (Cuadrado cuadrado in cuadrados) {

            Vector3 posicionNuevoRoot = Vector3.zero;

            if (cuadrado.fila == 0) {
                posicionNuevoRoot.y = posicionPrimerRoot.y;
            }

            if (cuadrado.columna == 0) {
                posicionNuevoRoot.x = posicionPrimerRoot.x;
            }

            if (cuadrado.fila > 0) {
                // Example: with the row-above tile at y 8, height 5 and offSet 0.5, the new row
                // sits at 8 - 5 - 0.5 = 2.5.
                posicionNuevoRoot.y = squares[cuadrado.fila - 1][0].transform.position.y - SquareSizeHeight - offSet;
            }

            if (cuadrado.columna > 0) {
                // Example: with the left tile at x -10 and reporting width 6, the next tile starts
                // at -10 + 6 + 0.5 = -3.5.
                posicionNuevoRoot.x = squares[cuadrado.fila][cuadrado.columna - 1].transform.position.x + squares[cuadrado.fila][cuadrado.columna - 1].GetComponent<PackedSprite>().width + offSet;
            }

            posicionNuevoRoot.z = 0;

            squares[cuadrado.fila][cuadrado.columna] = (GameObject)Instantiate(Resources.Load("ROOT", typeof(GameObject)), posicionNuevoRoot, Quaternion.identity);
            PackedSprite ps = squares[cuadrado.fila][cuadrado.columna].GetComponent<PackedSprite>();

            ps.SetColor(cuadrado._color);

            // Only logged; the tile is still sized with zero width.
            if (cuadrado.EspaciosQueOcupa == 0) {
                Debug.LogError("Un cuadrado no puede ocupar 0 espacios");
            }

            ps.SetSize(SquareSizeWidth * cuadrado.EspaciosQueOcupa, SquareSizeHeight);

            // The label is inset by offSet from the tile's corner and placed 0.1 nearer the camera
            // so it draws over the tile.
            GameObject _texto = (GameObject)Instantiate(Resources.Load("FONTS/RootLabel", typeof(GameObject)), posicionNuevoRoot + new Vector3(offSet, -offSet, -0.1f), Quaternion.identity);
            SpriteText st = _texto.GetComponent<SpriteText>();
            
            st.Text = cuadrado.text;
            // Parenting keeps the label with its tile if the tile moves.
            _texto.transform.parent = squares[cuadrado.fila][cuadrado.columna].transform;

            st.SetColor(Color.white);
            
        }        
    }

    void InicializarCuadrado(Cuadrado _cuadrado) {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
