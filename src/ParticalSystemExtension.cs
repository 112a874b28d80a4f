/*
 * Extension methods on ParticleSystem. Scaler multiplies the size-related and speed-related
 * settings of one system by a single factor, so that a whole effect can be resized by calling it
 * on every system in the effect.
 */
using UnityEngine;

public static class ParticalSystemExtension
{

    public static void StopMove(this ParticleSystem particleSystem, float scale , bool scaleTransformLocalPosition)
    {
        
    }
    public static void Scaler(this ParticleSystem particleSystem, float scale, bool scaleTransformLocalPosition)
    {
        // Scaling the local position by the same factor keeps nested emitters at the same relative
        // spots: an offset of 1 becomes 2 at scale 2.
        if (scaleTransformLocalPosition)
            particleSystem.transform.localPosition *= scale;

        // Module structs act as handles onto the system, so setting their properties writes
        // straight to it without assigning the module back.
        ParticleSystem.MainModule main = particleSystem.main;
        ParticleSystem.ShapeModule shape = particleSystem.shape;
        ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime =particleSystem.velocityOverLifetime;
        ParticleSystem.LimitVelocityOverLifetimeModule limitVelocityOverLifetime =particleSystem.limitVelocityOverLifetime;
        ParticleSystem.ForceOverLifetimeModule forceOverLifetime =particleSystem.forceOverLifetime;

        // MinMaxCurve is a value copy, so each curve is read, its constant bounds are scaled, and
        // it is assigned back; only the constant bounds change.
        ParticleSystem.MinMaxCurve startSpeedW = main.startSpeed;
        startSpeedW.constantMin *= scale;
        startSpeedW.constantMax *= scale;
        main.startSpeed = startSpeedW;

        ParticleSystem.MinMaxCurve startSizeW = main.startSize;
        startSizeW.constantMin *= scale;
        startSizeW.constantMax *= scale;
        main.startSize = startSizeW;

        shape.radius *= scale;
        shape.scale *= scale;
        // The angle is scaled like the other shape settings, so a 25-degree cone becomes 50
        // degrees at scale 2.
        shape.angle *= scale;
        shape.randomDirectionAmount *= scale;
        shape.sphericalDirectionAmount *= scale;
        shape.normalOffset *= scale;

        ParticleSystem.MinMaxCurve velocityOverLifetimeW = velocityOverLifetime.x;
        velocityOverLifetimeW.constantMin *= scale;
        velocityOverLifetimeW.constantMax *= scale;
        velocityOverLifetime.x = velocityOverLifetimeW;

        velocityOverLifetimeW = velocityOverLifetime.y;
        velocityOverLifetimeW.constantMin *= scale;
        velocityOverLifetimeW.constantMax *= scale;
        velocityOverLifetime.y = velocityOverLifetimeW;

        velocityOverLifetimeW = velocityOverLifetime.z;
        velocityOverLifetimeW.constantMin *= scale;
        velocityOverLifetimeW.constantMax *= scale;
        velocityOverLifetime.z = velocityOverLifetimeW;

        // The velocity limit and the forces are scaled following the same read, scale and
        // assign-back pattern.
        ParticleSystem.MinMaxCurve limitVelocityOverLifetimeW = limitVelocityOverLifetime.limit;
        limitVelocityOverLifetimeW.constantMin *= scale;
        limitVelocityOverLifetimeW.constantMax *= scale;
        limitVelocityOverLifetime.limit = limitVelocityOverLifetimeW;

      

        ParticleSystem.MinMaxCurve forceOverLifetimeW = forceOverLifetime.x;
        forceOverLifetimeW.constantMin *= scale;
        forceOverLifetimeW.constantMax *= scale;
        forceOverLifetime.x = forceOverLifetimeW;

        forceOverLifetimeW = forceOverLifetime.y;
        forceOverLifetimeW.constantMin *= scale;
        forceOverLifetimeW.constantMax *= scale;
        forceOverLifetime.y = forceOverLifetimeW;

        forceOverLifetimeW = forceOverLifetime.z;
        forceOverLifetimeW.constantMin *= scale;
        forceOverLifetimeW.constantMax *= scale;
        forceOverLifetime.z = forceOverLifetimeW;
    }
}
