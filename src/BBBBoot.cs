/*
 * Boot step whose manager registration is delegated to ApplicationConfigurator.
 */
using Fibers;
using UnityEngine;

public abstract class BBBBoot : BootBase
{
    protected override void RegisterManagers(Director director)
    {
        new ApplicationConfigurator().ConstructObjects(director); 
    }
}
