using UnityEngine;

/// <summary>
/// Rescales colliders, transforms and widgets horizontally by how far the camera aspect differs
/// from 16:9.
/// </summary>
public class RatioFixer : MonoBehaviour, IInitialiazable {
    public delegate void AdjustHandler(Vector2 size);

    float originalRatio = 16/9f; //1.778
    float currentRatio;
    float correctionMultiplier;

    event System.EventHandler fixEvent = delegate { };

    public static RatioFixer Instance {
        get; set;
    }

    
    /// <summary>
    /// Instance is only set here, so every caller of Instance must be initialised after this
    /// component.
    /// </summary>
    void IInitialiazable.Initialize() {
        Instance = this;
        
        currentRatio = Camera.main.aspect;
        // Worked example: a 2:1 screen gives 2 / 1.778, about 1.125, so x values grow by 12.5
        // percent; a 4:3 screen gives 0.75.
        correctionMultiplier = currentRatio / originalRatio;
    }

    /// <summary>Adjust collider with new size of collider and offset properties.</summary>
    /// <param name="collider">Collider which will be changed.</param>
    /// <param name="newSize">Vector2 with coefficients by which collider size will change.</param>
    /// <param name="withOffset">If is true an offset of collider will change to (newSize.x * collider.offset.x, collider.offset.y * newSize.y). True is default.</param>
    public void Adjust(Collider2D collider, Vector2 newSize, bool withOffset = true) {
        if (collider == null)
            return;
        if (collider is BoxCollider2D) {
            BoxCollider2D newCollider = (BoxCollider2D)collider;
            // Only the box width is scaled here; newSize.y is used for the offset and for polygon
            // points only.
            newCollider.size = new Vector2(newSize.x * newCollider.size.x, newCollider.size.y);
        }
        else if(collider is PolygonCollider2D) {
            PolygonCollider2D newCollider = (PolygonCollider2D)collider;

            for (int i = 0; i < newCollider.pathCount; i++) {
                // Each path is rebuilt into a new array and written back with SetPath, since edits
                // to the returned path would not reach the collider.
                Vector2[] newPath = new Vector2[newCollider.GetPath(i).Length];
                for (int j = 0; j < newPath.Length; j++) {
                    newPath[j] = new Vector2(newCollider.GetPath(i)[j].x * newSize.x, newCollider.GetPath(i)[j].y * newSize.y);
                }
                newCollider.SetPath(i, newPath);
            }
        }
        
        if(withOffset)
            collider.offset = new Vector2(newSize.x * collider.offset.x, newSize.y * collider.offset.y);

    }

    /// <summary>Adjust collider with original size of collider and offsetProperties </summary>
    /// <param name="collider">Collider which will be changed.</param>
    /// <param name="withYOxis">If is true an size.y of collider will change too. False is default.</param>
    /// <param name="withOffset">If is true an offset of collider will change too. True is default.</param>
    public void Adjust(Collider2D collider, bool withYOxis = false, bool withOffset = true) {
        if (collider == null)
            return;

        if (collider is BoxCollider2D) {

            BoxCollider2D newCollider = (BoxCollider2D)collider;

            Vector2 newSize = new Vector2(newCollider.size.x * correctionMultiplier, newCollider.size.y);

            if (withYOxis) newSize.y = newSize.y * correctionMultiplier;

            newCollider.size = newSize;
        }
        else if(collider is PolygonCollider2D) {
            PolygonCollider2D newCollider = (PolygonCollider2D)collider;

            for (int i = 0; i < newCollider.pathCount; i++) {
                Vector2[] newPath = new Vector2[newCollider.GetPath(i).Length];
                for (int j = 0; j < newCollider.GetPath(i).Length; j++) {
                    // Only x is scaled by the multiplier; y is copied unchanged.
                    newPath[j] = new Vector2(newCollider.GetPath(i)[j].x *= correctionMultiplier, newCollider.GetPath(i)[j].y);  
                }
                newCollider.SetPath(i, newPath);
            }
        }

        // The offset is scaled on both axes, even when withYOxis is false.
        if (withOffset)
            collider.offset = collider.offset * correctionMultiplier;

    }

    /// <summary>Adjust collider with original size of collider and offsetProperties </summary>
    /// <param name="collider">Collider which will be changed.</param>
    /// <param name="width">If is true an size.x of collider will change too. False is default.</param>
    /// <param name="height">If is true an size.y of collider will change too. False is default.</param>
    /// <param name="xOffset">If is true an offset.x of collider will change too. False is default.</param>
    /// <param name="yOffset">If is true an offset.y of collider will change too. False is default.</param>
    public void Adjust(Collider2D collider, bool width = false, bool height = false, bool xOffset = false, bool yOffset = false) {
        if (collider == null)
            return;

        if (collider is BoxCollider2D) {
            BoxCollider2D newCollider = (BoxCollider2D)collider;

            Vector2 newSize = new Vector2(newCollider.size.x, newCollider.size.y);

            if (width) newSize.x *= correctionMultiplier;
            if (height) newSize.y *= correctionMultiplier;

            newCollider.size = newSize;
        }
        else if (collider is PolygonCollider2D) {
            PolygonCollider2D newCollider = (PolygonCollider2D)collider;

            for (int i = 0; i < newCollider.pathCount; i++) {
                Vector2[] newPath = new Vector2[newCollider.GetPath(i).Length];
                for (int j = 0; j < newCollider.GetPath(i).Length; j++) {
                    newPath[j] = new Vector2(newCollider.GetPath(i)[j].x, newCollider.GetPath(i)[j].y);
                    if (width) newPath[j].x *= correctionMultiplier;
                    if (height) newPath[j].y *= correctionMultiplier;
                }
                newCollider.SetPath(i, newPath);
            }
        }

        // Offset axes are scaled only when their flag is set; with both flags false the offset is
        // reassigned unchanged.
        Vector2 newOffset = new Vector2(collider.offset.x, collider.offset.y);

        if (xOffset) newOffset.x *= correctionMultiplier;
        if (yOffset) newOffset.y *= correctionMultiplier;

        collider.offset = newOffset;
    }

    /// <summary>Adjust transform by new coefficients.</summary>
    /// <param name="newSize">Coefficient which will multiply x and y.</param>
    public void Adjust(Transform transform, Vector2 newSize) {
        transform.position = new Vector3(transform.position.x * newSize.x, transform.position.y * newSize.y, transform.position.z);
    }

    /// <summary>Adjust transform by apect ratio change.</summary>
    /// <param name="withYOxis">Multiply y property too.</param>
    public void Adjust(Transform transform, bool withYOxis = false) {
        Vector3 newPos = new Vector3(transform.position.x * correctionMultiplier, transform.position.y, transform.position.z);
        if (withYOxis) newPos.y *= correctionMultiplier;

        transform.position = newPos;
    }

    /// <summary>Adjust Vector3 Value</summary>
    /// <param name="value">Vector3 value</param>
    /// <param name="x">Is this value should be multiplied by x? by defalult is false</param>
    /// <param name="y">Is this value should be multiplied by y? by defalult is false</param>
    public void Adjust(ref Vector3 value, bool x = false, bool y = false) {
        if (x) value.x *= correctionMultiplier;
        if (y) value.y *= correctionMultiplier;
    }

    /// <summary>Adjust Vector3 Value</summary>
    /// <param name="value">Vector3 value</param>
    public void Adjust(ref Vector3 value) {
        value *= correctionMultiplier;
    }

    /// <summary>Adjust widget with new coefficients.</summary>
    public void Adjust(UIWidget widget, Vector2 newSize, bool withHeight = false) {
        // Widget sizes are whole numbers, so the cast truncates: a width of 101 scaled by 1.125
        // becomes 113.
        widget.width = (int)(newSize.x * widget.width);
        if (withHeight)
            widget.height = (int)(newSize.y * widget.height);
    }

    /// <summary>Adjust widget by apect ratio change.</summary>
    /// <param name="withYOxis">Change height too.</param>
    public void Adjust(UIWidget widget, bool withYOxis = false) {
        widget.width = (int)(widget.width * correctionMultiplier);
        if (withYOxis) widget.height = (int)(widget.height * correctionMultiplier);
    }
}
