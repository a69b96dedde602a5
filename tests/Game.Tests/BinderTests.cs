/*
 * Checks the Binder, which holds one instance per type: InjectAll fills fields marked [Inject]
 * from the bound instances and logs any it cannot fill, and a later registration for the same type
 * replaces the earlier one. Log lines are captured by pointing Host.log at a list's Add and
 * putting the old logger back in finally, so the next test gets its logger back even if InjectAll
 * throws.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BinderTests
{
    class Service { }
    class BaseService { }
    class DerivedService : BaseService { }

    class Client
    {
        [Inject] public Service service;
        [Inject] public BaseService baseService;
        /// <summary>
        /// This field has no [Inject] attribute, so InjectAll leaves it null even though a Service
        /// is bound.
        /// </summary>
        public Service notInjected;
    }

    [Fact]
    public void Inject_FillsTheFieldsWhoseExactTypeIsBoundAndReportsTheOthers()
    {
        var binder = new Binder();
        var service = new Service();
        binder.RegisterUnique(service);
        binder.RegisterUnique(new DerivedService());
        var previousBase = new BaseService();
        // baseService is given a value beforehand so the test can show that InjectAll left it as
        // it was instead of overwriting it.
        var client = new Client { baseService = previousBase };

        var log = new List<string>();
        var previousLog = Host.log;
        Host.log = log.Add;
        try
        {
            binder.InjectAll(client);
        }
        finally
        {
            Host.log = previousLog;
        }

        Assert.Same(service, client.service);
        Assert.Null(client.notInjected);
        // A binding is keyed on the instance's exact type, so a base-typed field is not filled.
        Assert.Same(previousBase, client.baseService);
        Assert.Contains(log, line => line.Contains("Instance not found") && line.Contains(nameof(BaseService)));
    }

    [Fact]
    public void ANewBindingReplacesTheOldOneWhichCanNoLongerUnregisterIt()
    {
        var binder = new Binder();
        var first = new Service();
        var second = new Service();
        binder.RegisterUnique(first);
        binder.RegisterUnique(second);
        // The first instance is no longer the one bound, so this call leaves the binding in place;
        // only the instance now bound can remove it.
        binder.UnregisterUnique(first);
        Assert.Same(second, binder.Find<Service>());

        binder.UnregisterUnique(second);
        Assert.Null(binder.Find<Service>());
    }
}
