/*
 * Tracks the pieces standing on one board square and answers the move rules that depend on them.
 * Pieces enter and leave through SumaFichasQueAlbergo and RestaFichasQueAlbergo, which keep a
 * counter plus two slots (four on a goal square). The capture, enemy, bridge and exit queries read
 * those slots, and Reorganizar and PrepararParaLaSalida tween the occupants to their resting spots
 * with DOTween. Team play and multicolour bridges are read from Global in Start, which also fixes
 * the two side-by-side spots, so Start must run before pieces are laid out.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class CasillaScript : MonoBehaviour
{
	/// <summary>
	/// Occupant counter kept apart from the slots; the queries below trust it and read ficha1 and
	/// ficha2 without null checks once it reaches 2.
	/// </summary>
	private int fichasQueAlbergo;
    public int numero;
    public bool horizontal;
	public bool seguro;
	public bool meta;
    private Ficha ficha1;
    private Ficha ficha2;
    private Ficha ficha3;
    private Ficha ficha4;
	private Ficha ultimaFicha;
	private Vector3 posicionFicha1;
	private Vector3 posicionFicha2;
	/// <summary>
	/// The default is replaced from Global in Start.
	/// </summary>
	private bool  JuegoPorEquipos = true;
	private bool  PuentesMulticolor;
	private ControlGame tablero;
	private float velocidadDeMovimiento=0.8f;
	private Ease myEaseType = Ease.InOutExpo;
	private UnityEngine.Object thisLock = new UnityEngine.Object();
	
	
	private void Start ()
	{
		JuegoPorEquipos=Global.GetJuegoPorEquipos();
		PuentesMulticolor=Global.GetPuentesmulticolor();
		// Each occupant sits 0.5 units either side of the centre, along x on horizontal squares
		// and along y otherwise; a horizontal square at (2,0,0) gives (2.5,0,0) and (1.5,0,0).
		float distancia=0.5f;
		if(horizontal)
		{
			posicionFicha1=new Vector3(distancia,0,0)+transform.position;
			posicionFicha2=new Vector3(-distancia,0,0)+transform.position;
		}else
		{
			posicionFicha1=new Vector3(0,distancia,0)+transform.position;
			posicionFicha2=new Vector3(0,-distancia,0)+transform.position;
		}
		tablero= GameObject.FindGameObjectWithTag("Script").GetComponent<ControlGame>();
	}
	
	void Update () {}
	

	/// <summary>
	/// An empty square gives its centre. Because SumaFichasQueAlbergo fills ficha1 first, a
	/// newcomer on an occupied square lands in ficha2, so it gets ficha2's spot.
	/// </summary>
	Vector3 DevolverPosicionNormal()
	{
		if(fichasQueAlbergo==0)	{return transform.position;}
		else if(ficha1!=null)	{return posicionFicha2;} 
		else					{return posicionFicha1;}
	}
	 /// <summary>
	 /// A relative position of 0 uses the exit-square rule; any other value uses the normal rule.
	 /// </summary>
	 public Ficha TengoFichaParaMatar(Ficha _ficha)
	 {
		 if(_ficha.GetPosicionRelativa()==0)
		 {
			 return TengoFichaParaMatarSalida(_ficha);
		 }else
		 {
			 return TengoFichaParaMatarNormal(_ficha);
		 }
	 }
	 
	/// <summary>
	/// Captures never happen on safe or goal squares, on empty squares or on full ones. The single
	/// occupant is returned when it belongs to another player and is not a teammate under team
	/// play.
	/// </summary>
	public Ficha TengoFichaParaMatarNormal(Ficha _ficha)
    {
        if (seguro == true || meta==true)
        {
            return null;
        }
        if (fichasQueAlbergo == 0 || fichasQueAlbergo == 2)
        {
            return null;
        }
        // An occupant owned by the same player falls through to check the other slot.
        if (ficha1 != null)
        {
            if (ficha1.GetJugador() != _ficha.GetJugador() && !(SonDelMismoEquipo(ficha1,_ficha) && JuegoPorEquipos))
            {
                return ficha1;
            }else
			{
				if (SonDelMismoEquipo(ficha1,_ficha) && JuegoPorEquipos )
				{
					return null;
				}
			}
        }
        if (ficha2 != null)
        {
            if (ficha2.GetJugador() != _ficha.GetJugador() && !(SonDelMismoEquipo(ficha2,_ficha) && JuegoPorEquipos))
            {
                return ficha2;
            }else
			{
				if (SonDelMismoEquipo(ficha2,_ficha) && JuegoPorEquipos)
				{
					return null;
				}
			}
        }
        return null;
    }

	/// <summary>
	/// Applies only to a full square. If exactly one occupant belongs to the mover, the other is
	/// returned. Otherwise teammates are counted: with players 0 moving, ficha1 of player 2 and
	/// ficha2 of player 1 under team play, the count is 1 and ficha2 is returned.
	/// </summary>
	public Ficha TengoFichaParaMatarSalida(Ficha _ficha)
	{
		if(fichasQueAlbergo<2) {return null;}

		if(ficha1.GetJugador()==_ficha.GetJugador() && ficha2.GetJugador()==_ficha.GetJugador()	)
		{
			return null;
		}else if(ficha1.GetJugador()==_ficha.GetJugador())
		{
			return ficha2;
		}else if(ficha2.GetJugador()==_ficha.GetJugador())
		{
			return ficha1;
		}else
		{
			int numero=0;
			if (JuegoPorEquipos && SonDelMismoEquipo(ficha1,_ficha))
			{
				numero ++ ;
			}
			if (JuegoPorEquipos && SonDelMismoEquipo(ficha2,_ficha))
			{
				numero ++ ;
			}
			if(numero==2)
			{
				return ficha2;
			}else if (numero==1)
			{
				if(SonDelMismoEquipo(ficha1,_ficha))
				{
					return ficha2;
				}else{
					return ficha1;
				}
			}
		}
		// Reached when no occupant is a teammate; the piece that arrived last is returned.
		return ultimaFicha;
	}
	/// <summary>
	/// Goal slots 0 to 3 sit at +0.3, -0.9, -0.3 and +0.9 along the square's axis. Any other index
	/// gives the centre.
	/// </summary>
	Vector3 DevolverPosicionMeta(int numero)
	{
		Vector3 resultado=transform.position;
		switch(numero)
		{
			case 0:
				if(horizontal)
				{
					resultado=transform.position+new Vector3(0.3f,0,0);
				}else{
					resultado=transform.position+new Vector3(0,0.3f,0);
				}
			break;
			case 1:
				if(horizontal)
				{
					resultado=transform.position+new Vector3(-0.9f,0,0);
				}else{
					resultado=transform.position+new Vector3(0,-0.9f,0);
				}
			break;
			case 2:
				if(horizontal)
				{
					resultado=transform.position+new Vector3(-0.3f,0,0);
				}else{
					resultado=transform.position+new Vector3(0,-0.3f,0);
				}
			break;
			case 3:
				if(horizontal)
				{
					resultado=transform.position+new Vector3(0.9f,0,0);
				}else{
					resultado=transform.position+new Vector3(0,0.9f,0);
				}
			break;
		}
		return resultado;
	}   
	/// <summary>
	/// Teams are players 0 and 2, and players 1 and 3. The same player twice gives false.
	/// </summary>
	bool SonDelMismoEquipo(Ficha uno,Ficha dos)
	{
		if(uno.GetJugador()==0 && dos.GetJugador()==2 || uno.GetJugador()==2 && dos.GetJugador()==0  )
		{
			return true;
		}
		if(uno.GetJugador()==1 && dos.GetJugador()==3 || uno.GetJugador()==3 && dos.GetJugador()==1  )
		{
			return true;
		}
		return false;
	}
	bool SonDelMismoEquipoInt(Ficha _ficha,int jugador)
	{
		if(_ficha.GetJugador()==0 && jugador==2 || _ficha.GetJugador()==2 && jugador==0  )
		{
			return true;
		}
		if(_ficha.GetJugador()==1 && jugador==3 || _ficha.GetJugador()==3 && jugador==1  )
		{
			return true;
		}
		return false;
	}
    /// <summary>
    /// Outside the goal, ficha1 is filled first and later arrivals go to ficha2. ultimaFicha
    /// records each arrival for the exit-square capture rule.
    /// </summary>
    public void SumaFichasQueAlbergo(Ficha _ficha)
    {
        fichasQueAlbergo++;
		if(meta==false)
		{
			ultimaFicha=_ficha;
			if (ficha1 == null)
			{
				ficha1 = _ficha;
			}
			else
			{
				ficha2 = _ficha;
			}
			ComprobarCorrecto();
		}else
		{
			// The goal fills the first empty slot of four and skips the two-piece check.
			if (ficha1 == null)
			{
				ficha1 = _ficha;
			}else if (ficha2 == null)
			{
				ficha2 = _ficha;
			}else if (ficha3 == null)
			{
				ficha3 = _ficha;
			}else if (ficha4 == null)
			{
				ficha4 = _ficha;
			}
		}
    }
	void ComprobarCorrecto()
	{
		if (fichasQueAlbergo > 2)
		{
			Debug.Log("WARNING: En esta casilla nian mes de dos fiches, aixo no pot ser "+fichasQueAlbergo);
		}else if (fichasQueAlbergo < 0)
		{
			Debug.Log("WARNING: En esta casilla nian MENOS de 0 fiches, aixo no pot ser "+fichasQueAlbergo);
		}
	}
    /// <summary>
    /// When one piece stays, its slot is not moved. Any running tween is killed and the piece
    /// slides to the centre over 1 second. This needs the other slot to hold a piece.
    /// </summary>
    public void RestaFichasQueAlbergo(Ficha _ficha)
    {
        fichasQueAlbergo--;
        if (fichasQueAlbergo == 1)
        {
            if (ficha1 == _ficha)
            {
                ficha1 = null;
				ficha2.transform.DOKill();
				ficha2.transform.DOMove(transform.position, 1);
				
				ficha2.SetLastPosition(transform.position);
            }
			else if (ficha2 == _ficha)
			{
				ficha2 = null;
				ficha1.transform.DOKill();
				ficha1.transform.DOMove(transform.position, 1);
				ficha1.SetLastPosition(transform.position);
			}
        }else if(fichasQueAlbergo == 0)
		{
			ficha1 = null;
			ficha2 = null;
		}
		ComprobarCorrecto();
    }

    public int DevolverFichasQueAlbergo()
    {
        return fichasQueAlbergo;
    }
    public int DevolverNumero()
    {
        return numero;
    }

	/// <summary>
	/// With two occupants, the one not leaving is sent to the centre. The counter and slots are
	/// left unchanged.
	/// </summary>
	public void PrepararParaLaSalida(Ficha _ficha)
	{
		
        if (fichasQueAlbergo == 2)
        {
            if (ficha1 == _ficha)
            {
                ficha2.MoverSinAlterar(transform.position);
            }
            else
            {
                ficha1.MoverSinAlterar(transform.position);
            }
        }
	}
	/// <summary>
	/// Two occupants move to their side spots; a lone occupant moves to the centre. Tween time
	/// comes from Global.CalcularTiempoReal(0.8) with an InOutExpo ease.
	/// </summary>
	public void Reorganizar()
    {
		
		if (meta==false)
		{
			if (fichasQueAlbergo==2)
			{
				ficha1.transform.DOKill();
				ficha2.transform.DOKill();
				ficha1.transform.DOMove(posicionFicha1,Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
				ficha2.transform.DOMove(posicionFicha2,Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
				ficha1.SetLastPosition(posicionFicha1);
				ficha2.SetLastPosition(posicionFicha2);
			}else
			{
				if(ficha1!=null)
				{
					ficha1.transform.DOKill();
					ficha1.transform.DOMove(transform.position,Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
					ficha1.SetLastPosition(transform.position);
				}
				if(ficha2!=null)
				{
					ficha2.transform.DOKill();
					ficha2.transform.DOMove(transform.position,Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
					ficha2.SetLastPosition(transform.position);
				}
			}
			
			
			
		}else
		{
			
			// On the goal square, each filled slot moves to its goal offset. Running tweens are
			// not killed here, and no last position is recorded.
			if(ficha1!=null)
			{
				ficha1.transform.DOMove(DevolverPosicionMeta(0),Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
			}
			if(ficha2!=null)
			{
				ficha2.transform.DOMove(DevolverPosicionMeta(1),Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
			}
			if(ficha3!=null)
			{
				ficha3.transform.DOMove(DevolverPosicionMeta(2),Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
			}
			if(ficha4!=null)
			{
				ficha4.transform.DOMove(DevolverPosicionMeta(3),Global.CalcularTiempoReal(velocidadDeMovimiento)).SetEase(myEaseType);
			}
		} 
    }
	/// <summary>
	/// An occupant counts as an enemy if it belongs to another player. Under team play, it must
	/// also not be the mover's teammate.
	/// </summary>
	public bool HayEnemigoEnEstaCasilla(Ficha _ficha)
	{
		if(JuegoPorEquipos)
		{
			
			if(ficha1!=null && _ficha.GetJugador()!=ficha1.GetJugador() && !SonDelMismoEquipo(ficha1,_ficha))
			{
					return true;
			}
			if(ficha2!=null && _ficha.GetJugador()!=ficha2.GetJugador() && !SonDelMismoEquipo(ficha2,_ficha))
			{
					return true;
			}
		}else
		{
			if(ficha1!=null && _ficha.GetJugador()!=ficha1.GetJugador() )
			{
					return true;
			}
			if(ficha2!=null && _ficha.GetJugador()!=ficha2.GetJugador() )
			{
					return true;
			}
		}

		
		return false;
	}
	/// <summary>
	/// A bridge needs two occupants outside the goal. Unless multicolour bridges are on, both must
	/// belong to one player.
	/// </summary>
	public bool AlbergoPuente()
	{
		if(meta){ return false;}

		if(fichasQueAlbergo<2)
			{return false;}
			
		if (PuentesMulticolor)
		{return true;}
		else
		{
			if(ficha1.GetJugador()!=ficha2.GetJugador())
				{return false;}
		}
		return true;
	}
	/// <summary>
	/// Returns false when the player has no pieces at home. Otherwise it returns false only when
	/// both occupants already belong to that player; a square with room gives true.
	/// </summary>
	public bool DevolverFichasQueAlbergoParaCasillaDeSalida(int jugador,int fichasEnCasa)
	{
		if (fichasEnCasa<=0)
		{
			return false;
		}

		if(fichasQueAlbergo<2)
		{
			return true;
		}else
		{
			if(ficha1.GetJugador()==jugador && ficha2.GetJugador()==jugador)
			{
				return false;
			}else
			{
				return true;
			}
		}
	}
	
	/// <summary>
	/// Uses the same test as AlbergoPuente, except that the goal square is not excluded.
	/// </summary>
	public bool TengoPuente()
	{
		if(fichasQueAlbergo<2)
		{
			return false;
		}else
		{
			if(ficha1.GetJugador()==ficha2.GetJugador())
			{
				return true;
			}else
			{
				if (PuentesMulticolor==false)
				{
					return false;
				}
			}
		}
		return true;
	}

}
