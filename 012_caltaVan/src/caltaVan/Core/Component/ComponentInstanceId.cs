/*
 * Pairs a component id with a Guid that tells its open windows apart.
 */
using System;

namespace caltaVan.Core.Component;

public readonly record struct ComponentInstanceId(ComponentId Id, Guid InstanceId);
