/*
 * Draws an editor for the procedural material in the first material slot of frogSkin's renderer.
 * OnGUI shows a button at the top right that flips a toggle. While the toggle is on and the slot
 * holds a ProceduralMaterial, OnGUI opens a window filled by ProceduralPropertiesGUI. On each GUI
 * pass that method reads all property descriptions and draws controls for booleans, ranged floats,
 * ranged vectors, colors and enums. It writes back only the values the user changed, then rebuilds
 * the textures.
 */
using System;
[Serializable]
public class debugSkinScript : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject frogSkin;
    public UnityEngine.Vector2 scrolling;
    /// <summary>
    /// Holds its value between GUI passes and decides whether the property window is drawn.
    /// </summary>
    bool toggle = false;
    public virtual void OnGUI()
    {
        // The button is 120 pixels wide and starts 120 pixels from the right edge, so it sits
        // flush right; on a 1920-wide screen it starts at x = 1800. A click flips the toggle once.
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - 120, 0f, 120f, 30f), "Edit Frog Skin"))
        {
            if (!toggle)
            {
                toggle = true;
            }
            else
            {
                toggle = false;
            }
        }
        // The bool cast is false when the slot holds no ProceduralMaterial.
        if (toggle && (bool)(frogSkin.renderer.sharedMaterials[0] as UnityEngine.ProceduralMaterial))
        {
            // Sits below the button at y = 30 and leaves 30 pixels at the bottom; on a 1080-high
            // screen the window is 1020 pixels tall.
            UnityEngine.Rect windowRect = new UnityEngine.Rect(UnityEngine.Screen.width - 250, 30f, 220f, UnityEngine.Screen.height - 60);
            UnityEngine.GUI.Window(0, windowRect, ProceduralPropertiesGUI, "cat Skin properties");
        }
    }

    public virtual void ProceduralPropertiesGUI(int windowId)
    {
        // The scroll position is kept in a field so it carries over to the next GUI pass.
        scrolling = UnityEngine.GUILayout.BeginScrollView(scrolling, new UnityEngine.GUILayoutOption[0]);
        // The material is fetched again on each pass, with the same cast OnGUI checks before
        // opening the window.
        UnityEngine.ProceduralMaterial material = frogSkin.renderer.sharedMaterials[0] as UnityEngine.ProceduralMaterial;
        UnityEngine.ProceduralPropertyDescription[] descriptions = material.GetProceduralPropertyDescriptions();
        for (int i = 0; i < descriptions.Length; i++)
        {
            UnityEngine.ProceduralPropertyDescription description = descriptions[i];
            UnityEngine.ProceduralPropertyType propertyType = description.type;
            if (propertyType == UnityEngine.ProceduralPropertyType.Boolean)
            {
                bool boolValue = material.GetProceduralBoolean(description.name);
                // The old value is kept so the setter runs only when the control changed the
                // value.
                bool oldBoolValue = boolValue;
                boolValue = UnityEngine.GUILayout.Toggle(boolValue, description.name, new UnityEngine.GUILayoutOption[0]);
                if (boolValue != oldBoolValue)
                {
                    material.SetProceduralBoolean(description.name, boolValue);
                }
            }
            else if (propertyType == UnityEngine.ProceduralPropertyType.Float)
            {
                // Floats without a range get no control.
                if (description.hasRange)
                {
                    UnityEngine.GUILayout.Label(description.name, new UnityEngine.GUILayoutOption[0]);
                    float floatValue = material.GetProceduralFloat(description.name);
                    float oldFloatValue = floatValue;
                    floatValue = UnityEngine.GUILayout.HorizontalSlider(floatValue, description.minimum, description.maximum, new UnityEngine.GUILayoutOption[0]);
                    if (floatValue != oldFloatValue)
                    {
                        material.SetProceduralFloat(description.name, floatValue);
                    }
                }
            }
            else if (propertyType == UnityEngine.ProceduralPropertyType.Vector2 || propertyType == UnityEngine.ProceduralPropertyType.Vector3 || propertyType == UnityEngine.ProceduralPropertyType.Vector4)
            {
                if (description.hasRange)
                {
                    UnityEngine.GUILayout.Label(description.name, new UnityEngine.GUILayoutOption[0]);
                    // Starts at 4 for Vector4 and drops to 2 or 3 for the smaller types.
                    // Components past the count get no slider and keep the value read from the
                    // material.
                    int componentCount = 4;
                    if (propertyType == UnityEngine.ProceduralPropertyType.Vector2)
                    {
                        componentCount = 2;
                    }
                    if (propertyType == UnityEngine.ProceduralPropertyType.Vector3)
                    {
                        componentCount = 3;
                    }
                    UnityEngine.Vector4 vectorValue = material.GetProceduralVector(description.name);
                    UnityEngine.Vector4 oldVectorValue = vectorValue;
                    for (int j = 0; j < componentCount; j++)
                    {
                        // Each component uses the description's minimum and maximum as its slider
                        // range.
                        vectorValue[j] = UnityEngine.GUILayout.HorizontalSlider(vectorValue[j], description.minimum, description.maximum, new UnityEngine.GUILayoutOption[0]);
                    }
                    if (vectorValue != oldVectorValue)
                    {
                        material.SetProceduralVector(description.name, vectorValue);
                    }
                }
            }
            else if (propertyType == UnityEngine.ProceduralPropertyType.Color3 || propertyType == UnityEngine.ProceduralPropertyType.Color4)
            {
                UnityEngine.GUILayout.Label(description.name, new UnityEngine.GUILayoutOption[0]);
                // Color3 gets sliders for red, green and blue only, so alpha keeps its stored
                // value. Color4 adds an alpha slider. All color sliders run from 0 to 1 whatever
                // the description says.
                int colorComponentCount = (propertyType != UnityEngine.ProceduralPropertyType.Color3 ? 4 : 3);
                UnityEngine.Color colorValue = material.GetProceduralColor(description.name);
                UnityEngine.Color oldColorValue = colorValue;
                for (int k = 0; k < colorComponentCount; k++)
                {
                    colorValue[k] = UnityEngine.GUILayout.HorizontalSlider(colorValue[k], 0f, 1f, new UnityEngine.GUILayoutOption[0]);
                }
                if (colorValue != oldColorValue)
                {
                    material.SetProceduralColor(description.name, colorValue);
                }
            }
            else
            {
                // Any type not handled above is skipped without drawing a label.
                if (propertyType != UnityEngine.ProceduralPropertyType.Enum)
                {
                    continue;
                }
                UnityEngine.GUILayout.Label(description.name, new UnityEngine.GUILayoutOption[0]);
                int enumValue = material.GetProceduralEnum(description.name);
                int oldEnumValue = enumValue;
                string[] enumOptions = description.enumOptions;
                // With one column the options are listed vertically, and the returned index is the
                // chosen option.
                enumValue = UnityEngine.GUILayout.SelectionGrid(enumValue, enumOptions, 1, new UnityEngine.GUILayoutOption[0]);
                if (enumValue != oldEnumValue)
                {
                    material.SetProceduralEnum(description.name, enumValue);
                }
            }
        }
        // Runs after the loop on each pass, whether or not any value changed.
        material.RebuildTextures();
        UnityEngine.GUILayout.EndScrollView();
    }

    public virtual void Main()
    {
    }

}
