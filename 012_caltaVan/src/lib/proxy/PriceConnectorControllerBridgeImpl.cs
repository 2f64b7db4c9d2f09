/*
 * Passes IPriceConnectorController calls straight to a host object given at construction. No
 * serialization, session, timing or logging happens in between, so arguments, return values and
 * exceptions move between caller and host unchanged. The constructor casts the host, so a wrong
 * type fails there with InvalidCastException, while a null host is accepted and fails only on the
 * first call.
 */
using System;
using System.Collections.ObjectModel; // since .Net 2.0, e.g. ReadOnlyCollection<T>
using lib.info;
using lib.remote;
using lib.security;
using lib.service;
using lib.util;
using lib.info;
using obmeno;
using obmeno.pricefeed;

namespace lib.proxy
{
public class PriceConnectorControllerBridgeImpl : IPriceConnectorController, IService
{
    private IPriceConnectorController host;

    public PriceConnectorControllerBridgeImpl(object a_host)
    {
        this.host = (IPriceConnectorController) a_host;
    }
    private void debugOut(object a_msg, params object[] a_param)
    {
        Library.debugOut(this, a_msg, a_param);
    }
    public void connectServerService()
    {
    }
	
    public virtual void startConnector(String a_connector_id)
    {
        host.startConnector(a_connector_id);
    }
    public virtual void stopConnector(String a_connector_id)
    {
        host.stopConnector(a_connector_id);
    }
    public virtual void setConnectorSendingEnabled(String a_connector_id, bool a_enabled)
    {
        host.setConnectorSendingEnabled(a_connector_id, a_enabled);
    }
    public virtual void reloadConnectorPriceGroup()
    {
        host.reloadConnectorPriceGroup();
    }
    /// <summary>
    /// Returns whatever status string the host produces, null included, without checking it.
    /// </summary>
    public virtual String findConnectorStatus(String a_connector_id)
    {
        return host.findConnectorStatus(a_connector_id);
    }
}
}
