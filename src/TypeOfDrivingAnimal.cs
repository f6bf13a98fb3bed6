/// <summary>
/// The animal driving a vehicle.
/// </summary>
public enum TypeOfDrivingAnimal {
	Giraffe,
	Mole
}
