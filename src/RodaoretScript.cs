/*
 * Points the object at the player whose turn it is: EmpezarRodaoret picks a random starting player
 * from the given list, starts a spin, and after four seconds passes that player to
 * ControlGame.Empezar; CambiarDeJugador later turns it to another player's angle.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RodaoretScript : MonoBehaviour
{

    Vector3[] colores;
    int jugadorAlQueLetoca;
    ControlGame _controlGame;
    int primerJugador;

    void Awake()
    {
        // Y rotation for each player index 0 to 3, 90 degrees apart.
        colores = new Vector3[4];
        colores[0] = new Vector3(0, 45, 0);
        colores[1] = new Vector3(0, -45, 0);
        colores[2] = new Vector3(0, -135, 0);
        colores[3] = new Vector3(0, -225, 0);
    }

    public void EmpezarRodaoret(int [] jugadores)
    {
        int random = Random.Range(0, jugadores.Length);
        jugadorAlQueLetoca = jugadores[random];
        transform.localEulerAngles = colores[jugadorAlQueLetoca];
        primerJugador = jugadorAlQueLetoca;
        _controlGame = GameObject.FindGameObjectWithTag("Script").GetComponent<ControlGame>();
        StartCoroutine("EmpezarPartida");
        gameObject.RotateBy(new Vector3(0,10,0), 5, 0);
    }

    IEnumerator EmpezarPartida()
    {
        yield return new WaitForSeconds(4);
        _controlGame.Empezar(primerJugador);
        yield return 0;
    } 

    public void CambiarDeJugador(int jugador)
    {
        gameObject.RotateTo(colores[jugador], 1, 0);
    }
}
