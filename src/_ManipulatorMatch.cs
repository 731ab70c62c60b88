/*
 * Declares serializable option sets for manipulator type, shape, property, transition and falloff.
 */
using UnityEngine;

// Manipulator Type
[System.Serializable]
public enum MANIPULATORTYPE {
	None,
	Attractor,
	AttractorGravitational,
	Repellent,
	Property,
	Combined
}

// Manipulator Shape
[System.Serializable]
public enum MANIPULATORSHAPE {
	Sphere,
	Box
}

// Manipulator Property
[System.Serializable]
public enum MANIPULATORPROPERTYTYPE {
	None,
	Color,
	Velocity,
	AdditiveVelocity,
	Size,
	Target,
	Death,
	/// <summary>
	/// Attractor is 7 here but 1 in MANIPULATORTYPE, so an integer cast between the two enums does
	/// not keep names.
	/// </summary>
	Attractor,
	Gravitational,
	Repellent,
	LifetimeColor
}

// Manipulator Property Transition
[System.Serializable]
public enum MANIPULATORPROPERTYTRANSITION {
	None,
	Lerp,
	Linear
}


[System.Serializable]
public enum FallOff {
	Gauss,
	Linear,
	Needle
}
