/*
 * Switches all child Renderers off, or back on except those listed in renderersToIgnore, and runs
 * in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]

public class RendererHider : MonoBehaviour 
{
    [SerializeField]
    private Renderer[] renderersToIgnore;
    private Renderer[] renderers;
	
	void Start () 
    {
        GetRenderers();
	}

    private void GetRenderers()
    {
        // The lookup runs once and is cached, so Hide and Show work even when called before Start,
        // but renderers added afterwards are never included.
        if (renderers == null)
        {
            this.renderers = this.GetComponentsInChildren<Renderer>();
        }
    }

    public void HideRenderers()
    {
        this.GetRenderers();

        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = false;
        }
    }

    public void ShowRenderers()
    {
        this.GetRenderers();

        foreach (Renderer renderer in renderers)
        {
            // Ignored renderers keep their current state, so one that HideRenderers switched off
            // stays off.
            if (!this.isRenderersToIgnore(renderer))
            {
                renderer.enabled = true;
            }
        }
    }


    private bool isRenderersToIgnore(Renderer aRenderer)
    {
        if (renderersToIgnore != null)
        {
            foreach (Renderer renderer in renderersToIgnore)
            {
                if (aRenderer == renderer)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
