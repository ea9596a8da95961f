/*
 * Drives the main orthographic camera once Empezar has been called. Each Update animates the zoom,
 * computes a follow target clamped to the board from the current target transform, and moves
 * toward it. It can instead move toward a fixed vector, or not move at all in manual mode. It then
 * snaps the camera back inside margins if it has left them. The margins shrink as the view widens:
 * sizeX = 15 − orthographicSize.
 */
using UnityEngine;

public class CamaraControl : MonoBehaviour {

	private Transform target;
	private float camaraZ;

	private bool zoom;
	private bool camaraManual;
	private bool VectorTarget;
	private Vector3 Vector3Target;
	
	private float time = 0.05f;
	
	private float cameraVelocity = 6f;
	
	private float zoomValue = 10.35f;
	private float zoomValueSuperior = 15f;

	bool start;

	private Vector3 targetTemp;
	Transform CameraTransform;

	// Use this for initialization
	void Start () {
	
		// Until SetTarget or SetTargetCenter is called, the object follows its own transform.
		target = this.gameObject.transform;
		camaraZ = transform.position.z;
		
		CameraTransform = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(start == false){
			return;
		}
		
		cameraZoomFunction();
		CheckMargins();

		// A vector target set through SetVectorTarget wins over the follow target until SetTarget
		// or SetTargetCenter clears it.
		if(!camaraManual && !VectorTarget){
		
			gameObject.MoveUpdate(targetTemp, 2.4f);
		}
		else if(!camaraManual){

			gameObject.MoveUpdate(Vector3Target, 2.4f);
		}
		
		ComprobarSiSeSale();
	}

	void CheckMargins(){
	
		// Example: at orthographicSize 10.35, sizeX is 4.65, so x is held within ±3.49 and y
		// within ±4.65; at size 15 both limits are 0 and the view stays centered.
		float sizeX = zoomValueSuperior- GetComponent<Camera>().orthographicSize;
		
		Vector3 posicion;
		
		if(target == null){
			posicion = CameraTransform.position;
		}
		else{
			posicion = target.position;	
		}
		
		float percent = 0.75f;

		if(posicion.x > sizeX * percent){
			posicion.x = sizeX * percent;
		}
		else if(posicion.x < -sizeX * percent){
			posicion.x = -sizeX * percent;
		}

		if(posicion.y > sizeX){
			posicion.y = sizeX;
		}
		else if(posicion.y < -sizeX ){
			posicion.y = -sizeX;
		}

		posicion.z = camaraZ;
		
		targetTemp = posicion;
	}

	void ComprobarSiSeSale(){
		
		Vector3 posicion = CameraTransform.position;
		
		float sizeX = zoomValueSuperior - GetComponent<Camera>().orthographicSize;
		
		bool cambio = false;
		
		float percent = 0.75f;
		float percent2 = 0.666666f;

		if(posicion.x > sizeX * percent){
			posicion.x = sizeX * percent;

			cambio = true;
		}
		else if(posicion.x < -sizeX * percent){
			posicion.x = -sizeX * percent;
			
			cambio = true;
		}

		// Here y is held within two thirds of sizeX, so at size 10.35 it is ±3.1, tighter than the
		// follow target's ±4.65.
		sizeX = sizeX * percent2;
		
		if(posicion.y > sizeX){
			cambio = true;
			posicion.y = sizeX;
		}
		else if(posicion.y < -sizeX ){
			cambio = true;
			posicion.y = -sizeX;
		}
		
		if(cambio){
			Camera.main.transform.position = posicion;
		}
	}

	private void cameraZoomFunction(){ 
		
		float zoomNow = Camera.main.orthographicSize;
		
		if(zoom){
			
			zoomNow -= Time.deltaTime * cameraVelocity;
			
		}
		else if(!zoom){
			
			zoomNow += Time.deltaTime * cameraVelocity;

		}

		// Below zoomValue, this adds back the step taken above, so the size stops shrinking
		// instead of being set to the limit.
		if(zoom && zoomNow < zoomValue){
			
			zoomNow += Time.deltaTime * cameraVelocity;
		}
		else if(!zoom && zoomNow > zoomValueSuperior){
			
			zoomNow = zoomValueSuperior;
		}

		Camera.main.orthographicSize = zoomNow;
	}
	
	public void SetTarget(Transform _transform){
	
		SetCamaraManual(false);
		
		VectorTarget = false;
		target = _transform;
	}

	public void SetTargetCenter(){

		SetCamaraManual(false);
		
		VectorTarget = false;
		target = null;
	}
	
	public void SetZoom(bool zoom, bool mini){
	
		this.zoom = zoom;
	}
	
	public void SetTime(int time){
		this.time = time;
	}
	
	public void ToggleZoom()
	{
		if(zoom == true)
		{
			zoom = false;
		}
		else
		{
			zoom = true;
		}
	}
	
	public void SetCamaraManual(bool valor){
		camaraManual = valor;
	}
	
	/// <summary>
	/// The x and y values are added as deltas to the current position, and the result is clamped at
	/// once.
	/// </summary>
	public void SetCamaraPosition(Vector3 position){
	
		transform.position = transform.position + new Vector3(position.x, position.y, 0); 
		
		ComprobarSiSeSale();
	}
	
	/// <summary>
	/// z is forced to the camera's starting depth, so only x and y of the argument matter.
	/// </summary>
	public void SetVectorTarget(Vector3 position){
		
		Vector3Target = position;
		Vector3Target.z = camaraZ;
		VectorTarget = true;
		
	}

	public void Empezar(){
		start = true;
	}
}
