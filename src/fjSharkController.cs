/*
 * Drives a rigidbody shark that wanders, hunts the nearest frog, and grips and shakes a caught
 * frog before calling its Vaperize coroutine. Update animates the jaw from the phase hsin, builds
 * the wander offset seekDisplace when not killing, and periodically rescans, asking sharkSpawner
 * to delete this shark when the target is too far, out of range or missing. FixedUpdate turns the
 * body toward target with torque and pushes it along its forward axis through Move. StartKill is a
 * coroutine that joins the frog to the body and rewrites seekDisplace each physics step;
 * isKilling, openJaws and the timers are shared between it and the per-frame methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
						[Serializable]
						public class fjSharkController:MonoBehaviour {
							public Transform jaw;
							public Rigidbody controlBody;
							public Transform jawFix;
							public float checkDistance;
							public float speed;
							public float angStrength;
							public bool hasTarget;
							/// <summary>
							/// Point steered at: a scanned frog's position, or body position plus
							/// seekDisplace while wandering or killing.
							/// </summary>
							protected Vector3 target;
							/// <summary>
							/// These local axes pick which body axes count as forward, up and
							/// right; by default +X is forward.
							/// </summary>
							public Vector3 localForward;
							public Vector3 localUp;
							public Vector3 localRight;
							public fjFrogData spawnTarget;
							protected float hsin;
							protected float jawSpeed;
							protected bool isKilling;
							protected Vector3 seekDisplace;
							protected float burst;
							protected float lastTargetSelect;
							protected float sinh;
							protected float targetTime;
							protected float sinv;
							protected float cosv;
							public fjBuoyancy tail;
							protected float looseTarget;

							public int id;
							public fjSharkSpawner sharkSpawner;
							protected bool openJaws;
							protected float openJawsTime;

							public fjSharkController () {
								this.checkDistance = 1000;
								this.speed = 1;
								this.angStrength = 0.1f;
								this.localForward = new Vector3(1,0,0);
								this.localUp = new Vector3(0,1,0);
								this.localRight = new Vector3(0,0,1);
								this.jawSpeed = 2;
								this.seekDisplace = new Vector3(0,0,0);
								this.looseTarget = 500;
							}
							public virtual void Start() {
								this.openJawsTime = Time.time;
								this.sinh = UnityEngine.Random.Range(0f, 360f);
								this.hsin = UnityEngine.Random.Range(0f, 360f);
								// With targetTime 30 s back, the 35 s rescan gate in Update opens
								// about 5 s after Start.
								this.targetTime = Time.time - 30;
								this.lastTargetSelect = Time.time - 30+UnityEngine.Random.Range(0,20);
							}

							public virtual void OnDisable() {
								this.isKilling = false;
							}

							public virtual void ReleaseFrog() {
								openJaws = true;
								openJawsTime = Time.time;
							}
							public virtual IEnumerator StartKill (Rigidbody rb, fjFrogData frog) {
								// openJaws stays set for 3 s after ReleaseFrog; bites during that
								// window are ignored, and a later bite clears it.
								if((Time.time - openJawsTime) > 3)
									openJaws = false;
								if(openJaws)
									yield break;
								if(frog.GetIsDoneFor())
									yield break;

								fjSharkController instance = gameObject.GetComponent<fjSharkController>();
								frog.EnterShark(instance);
								if(isKilling)
									yield break;
								openJaws = false;
								if(rb!=null) {
									// Kinematic for one physics step so the move to jawFix takes
									// hold before the FixedJoint locks the frog in that pose.
									rb.isKinematic = true;
									rb.transform.position = jawFix.position;
									yield return new WaitForFixedUpdate();
									rb.isKinematic = false;
									FixedJoint fix = controlBody.gameObject.AddComponent<FixedJoint>();
									fix.connectedBody = rb;
									isKilling = true;
									// sinh grows 5 per step and the loop ends once it passes 1800,
									// after 361 steps (about 7.2 s at a 0.02 s fixed step), or
									// earlier when openJaws is set.
									sinh = 0;
									while(this.isKilling) {
										this.sinh += 5;
										this.sinv = Mathf.Sin(this.sinh * Mathf.Deg2Rad);
										this.cosv = Mathf.Cos(this.sinh * Mathf.Deg2Rad);
										Vector3 fwd = this.controlBody.transform.TransformDirection(this.localForward);
										var quart = Quaternion.AngleAxis(this.sinv * 90, this.controlBody.transform.TransformDirection(this.localUp));
										var quart2 = Quaternion.AngleAxis(this.cosv * 90, this.controlBody.transform.TransformDirection(this.localRight));
										// Forward is swung up to 90 degrees around up and right
										// and scaled to 10 units, giving the thrashing aim
										// UpdateFlight follows while isKilling.
										this.seekDisplace = quart2 * (quart * fwd) * 10;
										yield return new WaitForFixedUpdate();
										if(this.sinh > 30 * 60 || openJaws) {
											isKilling = false;
											lastTargetSelect = Time.time - 5;
										}
									}
								}
								// With a null rb the grip loop is skipped, so the frog is
								// vaporized at once, since openJaws was cleared above.
								fjScan.RemoveAllJoints(controlBody.gameObject);
								if(!openJaws) {
									StartCoroutine(frog.Vaperize());
									AudioSource sk = gameObject.GetComponent<AudioSource>();
									if(sk!=null)
										sk.Play();
								} else {
									Debug.Log("release Frog");
								}
								this.isKilling = false;
							}
							public virtual void Update() {
									// hsin advances jawSpeed degrees per frame and wraps to 0 past
									// 36000 (100 turns).
									this.hsin = this.hsin + 1 * this.jawSpeed;
									this.hsin = this.hsin <= 36000 ? this.hsin : 0;
									float aggro = 0;
									Vector3 fwd;
									if(this.isKilling) {
										aggro = 1;
									} else {
										this.sinv = Mathf.Sin(this.hsin * Mathf.Deg2Rad * 1);
										// The cosine runs at triple frequency, so the ±45 degree
										// pitch swing cycles three times per ±220 degree yaw
										// sweep, projected 50 units ahead.
										this.cosv = Mathf.Cos(this.hsin * Mathf.Deg2Rad * 3);
										fwd = this.controlBody.transform.TransformDirection(this.localForward);
										var quart = Quaternion.AngleAxis(this.sinv * 220, this.controlBody.transform.TransformDirection(this.localUp));
										var quart2 = Quaternion.AngleAxis(this.cosv * 45, this.controlBody.transform.TransformDirection(this.localRight));
										this.seekDisplace = quart2 * (quart * fwd) * 50;
									}
									// The jaw drops to -0.6 when idle and -0.9 when killing; its
									// z-angle swings between 10 and 30 degrees with hsin.
									float jawDrop = -0.6f - 0.3f * aggro;
									Vector3 jawPosition = this.jaw.localPosition;
									jawPosition.y = jawDrop;
									this.jaw.localPosition = jawPosition;
									float rot = (10 + 10 * (1 + Mathf.Sin(this.hsin * Mathf.Deg2Rad)));
									Vector3 jawAngles = this.jaw.localEulerAngles;
									jawAngles.z = rot;
									this.jaw.localEulerAngles = jawAngles;

									// A held target expires 30 s after it was acquired.
									if(this.hasTarget && ((Time.time - this.targetTime) > 30 )) {
										this.hasTarget = false;
									}
									// Rescans only while a target is held or 35 s after
									// targetTime; a failed scan resets targetTime, so the next try
									// is 35 s later.
									if(!(((Time.time - this.targetTime) >= 5*7) || this.hasTarget))
										return;
									TrackPlayer scanner = fjScan.GetNearestFrog(this.controlBody.transform, checkDistance, 180);
									bool hadTarget = this.hasTarget;
									if(scanner != null) {
											if(scanner.inRange) {
												// With no spawner assigned, a target beyond
												// looseTarget (default 500) is still adopted instead
												// of deleting the shark.
												if(Vector3.Distance(controlBody.transform.position, scanner.target.position) > looseTarget && sharkSpawner) {
													Debug.Log("del shark dist "+scanner.distance);
													this.sharkSpawner.DeleteShark(id);
												}
												else {

													// targetTime is reset only on a fresh acquisition,
													// so the 30 s expiry counts from first sight, not
													// from each rescan.
													if(!hadTarget)
														this.targetTime = Time.time;
													this.hasTarget = true;
													// Aim half a unit above the frog along the shark's
													// up axis.
													target = scanner.target.position + this.transform.up*0.5f;
												}
											} else {
												if(this.sharkSpawner) {
													Debug.Log("del shark range");
													this.sharkSpawner.DeleteShark(id);
												}
												else {
													this.hasTarget = false;
													this.targetTime = Time.time;
												}
											}
									} else {
										this.hasTarget = false;
										this.targetTime = Time.time;
										if(this.sharkSpawner) {
													Debug.Log("del shark ");
													this.sharkSpawner.DeleteShark(id);
										}
									}
							}
							public virtual void FixedUpdate() {
								this.UpdateFlight();
							}
							public virtual void UpdateFlight() {
								if(!this.controlBody)
									return;
								if(this.controlBody.IsSleeping())
									this.controlBody.WakeUp();

								Vector3 fwd = this.controlBody.transform.TransformDirection(this.localForward);
								float _dist = 0.3f;
								// Distance over 10, clamped to 0 to 1: a target 4 units away gives
								// 0.4, so jawSpeed becomes 1 + 0.6 * 4 = 3.4 and forward thrust is
								// scaled by 0.4.
								_dist = Vector3.Distance(controlBody.transform.position, target) / 10;
								_dist = (_dist <= 1 ? (_dist >= 0 ? _dist : 0) : 1);
								float facing = 1;
								float turnStrength = 0f;
								Vector3 toTarget = Vector3.zero;
								float angle = 0f;
								Vector3 turnAxis = Vector3.zero;
								float torqueScale = 0f;
								if(hasTarget) {
									this.jawSpeed = 1 + (1 - _dist) * 4;
									turnStrength = 1*this.controlBody.mass * this.angStrength;
									if(this.isKilling) {
										target = this.controlBody.position + seekDisplace;
										this.jawSpeed *= 2;
										// A negative factor makes the forward push reverse while
										// thrashing, as burst stays 0 in this class.
										_dist = -0.3f;
									}
									toTarget = this.target - this.controlBody.transform.position;
									toTarget = toTarget.normalized;
									angle = Vector3.Angle(fwd, toTarget);
									turnAxis = Vector3.Cross(fwd, toTarget);
									 // facing is 1 when facing the target and 0 when facing away, so it
									 // both scales the turn torque and slows the shark when it
									 // faces away.
									 facing = 1 - angle / 180;
									torqueScale = 1;
									if(this.isKilling)
										torqueScale = 2;
									// The cross product's length is sin(angle), and (1 - facing)
									// is angle/180; at 90 degrees off-target the torque is scaled
									// by 90 * 0.5.
									controlBody.AddTorque(turnAxis * angle * turnStrength * (1 - facing) * torqueScale);
								} else {
									this.jawSpeed = 1;
									// With facing left at 1, a shark without a target swims
									// straight ahead at 0.9 of speed.
									_dist = 0.9f;
									target = this.controlBody.position + seekDisplace;
									turnStrength = 0.5f * this.controlBody.mass * this.angStrength;
									if(this.isKilling) {
										this.jawSpeed *= 2;
										_dist = -0.3f;
									}
									toTarget = this.target - this.controlBody.transform.position;
									toTarget = toTarget.normalized;
									angle = Vector3.Angle(fwd, toTarget);
									turnAxis = Vector3.Cross(fwd, toTarget);
									// In this branch facing and torqueScale keep their defaults of 1 and 0, so
									// the product is zero and no torque is applied.
									controlBody.AddTorque(turnAxis * angle * turnStrength * (1 - facing) * torqueScale);
								}
								// When tail.isFloating is false, forward thrust drops to a tenth.
								float tailFactor = !tail.isFloating ? 0.1f : 1;
								Move((fwd) * this.speed * facing * (_dist + this.burst)*tailFactor);
							}
							public virtual void Move(Vector3 deltaPosition) {
								Vector3 vel = deltaPosition;
									// A kinematic body is moved by direct translation; a dynamic
									// one gets ten times the vector as force each physics step.
									if(controlBody.isKinematic)
										controlBody.transform.position = controlBody.transform.position + vel;
									else
										controlBody.AddForce((vel) * 10);
							}
						}
