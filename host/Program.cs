using System;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Boots the game, then reads commands until the end of input or until the game quits.
	/// </summary>
	public static void Main(string[] args)
	{
		Consola.Iniciar();
		string linea;
		while (!Engine.quit && (linea = Console.ReadLine()) != null)
		{
			Consola.Ejecutar(linea);
		}
	}
}
