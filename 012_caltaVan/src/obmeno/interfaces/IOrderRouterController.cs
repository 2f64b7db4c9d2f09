namespace obmeno.interfaces
{
    /// <summary>The order router controller: starts and stops routers and passes custom requests to them.</summary>
    public interface IOrderRouterController
    {
        void startRouter(string a_router_id);

        void stopRouter(string a_router_id);

        string findRouterStatus(string a_router_id);

        lib.info.CustomReply sendCustomRequest(string a_router_id, lib.info.CustomRequest a_req);
    }
}
