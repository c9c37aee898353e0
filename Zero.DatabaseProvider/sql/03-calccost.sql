-- CalcCost: the stored procedure of QuadaVan, written for PostgreSQL. The reports call it before they read cost columns
-- (ReportRepository.SetCost / BillRepository.SetCost: EF function import Entities.CalcCost, store function dbo.CalcCost
-- with the nvarchar parameter @pIDAB = company id). The SQL Server stand-in runs that RPC as SELECT calccost($1).
-- For one company it recomputes FUnitCost/FCost (moving weighted average), FUnitCostFIFO/FCostFIFO and
-- FUnitCostLIFO/FCostLIFO of every row of TBillEntryInv and of TConsignEntryInv (the consignment ledger, costed apart).
--
-- Rules (derived from BillRepository.SaveBill/.SaveConsign/.SaveSettleConsign, ConsignToPur.ashx, ReportRepository's
-- GetBEInvReport, GetProductsReport, GetFlowReport, GetConsignmentReport, GetGRNGDN and GetStocktakeReport,
-- InventoryRepository and Report/ILRExport):
--  * A cost pool is one item (FIDInv) of one ledger; consignment stock (FIsConsignment <> 0) is a pool of its own, as
--    InventoryRepository counts it apart. Movements run in date order, then by FIDBillEntryInv. The date of a
--    return row (bill type recpt/pay) is its bill's date, since the row keeps the original sale's or purchase's date.
--  * FQty is positive and FInout gives the direction (1 in, -1 out). Costs are stored positive, so that
--    Sum(FCost * FInout) is the stock value. Unit cost = cost / qty (scale 6); cost is rounded to 2 decimals.
--  * An inbound row is valued at its own cost in the company's currency: FCurAmount (FAmount is in the bill's
--    currency, FCurAmount = FAmount * FRate, tax apart); when FCurAmount is 0: FPrice * FRate * FQty.
--  * A return (FReturnEntryID = the original row) reverses its original row at the original row's cost: a sales
--    return comes back at the cost its sale went out with (per method); a purchase return goes out at the
--    purchase's own unit cost (FIFO/LIFO: from that purchase's lot first; moving average: the average of what
--    remains changes, unless that would leave no stock or a negative value, then it goes out at the average).
--  * Any other outbound row is valued by the method: the moving average; the oldest lots (FIFO); the newest lots
--    (LIFO). Quantity beyond the stock on hand is valued at the last known unit cost (the last average, or the
--    latest inbound unit cost), 0 if nothing came in before; the next receipts fill that shortage first.
--  * Rows with FQty = 0 or FInout = 0 get zero costs. Only rows whose values change are written.

-- Recomputes the cost columns of one ledger (p_entries, with its bill heads p_heads) of company p_idab.
create or replace function calccost_ledger(p_idab bigint, p_entries text, p_heads text)
returns void
language plpgsql
set search_path = public, pg_temp
as $$
declare
    r record;
    n integer := 0;            -- rows done
    pool_start integer := 1;   -- index of the first row of the current pool in the arrays below
    cur_inv bigint;
    cur_consign boolean;
    -- results, one element per row in processing order
    ids bigint[] := '{}';
    dirs integer[] := '{}';
    u_wa numeric[] := '{}';  c_wa numeric[] := '{}';
    u_fi numeric[] := '{}';  c_fi numeric[] := '{}';
    u_li numeric[] := '{}';  c_li numeric[] := '{}';
    -- moving weighted average: quantity, value (sum of the stored 2-decimal costs), average (null: nothing came in)
    wa_qty numeric; wa_val numeric; wa_avg numeric;
    -- FIFO and LIFO lots (quantity left, unit cost, row that brought it in), shortage (issued beyond stock) and
    -- latest inbound unit cost. FIFO lots are a queue (f_head: oldest lot that may have stock), LIFO lots a stack
    -- (l_top: newest lot); a lot emptied out of turn (purchase return) keeps quantity 0 and is skipped.
    f_q numeric[]; f_u numeric[]; f_s bigint[]; f_head integer; f_n integer; f_short numeric; f_last numeric;
    l_q numeric[]; l_u numeric[]; l_s bigint[]; l_top integer; l_short numeric; l_last numeric;
    -- one row
    sgn integer; dir integer; q numeric; k integer; own numeric;
    cw numeric; cf numeric; cl numeric; uw numeric;
    need numeric; take numeric; fill numeric; i integer;
begin
    for r in execute format(
        'select e.fidbillentryinv as id, e.fidinv, (e.fisconsignment <> 0) as consign, e.finout, e.fqty,
                e.fcuramount, e.fprice, e.frate, e.freturnentryid,
                case when e.fbilltype in (''recpt'', ''pay'') then coalesce(h.fdate, e.fdate) else e.fdate end as d
           from %I e
           left join %I h on h.fidab = e.fidab and h.fidbill = e.fidbill
          where e.fidab = $1
          order by e.fidinv, consign, d, e.fidbillentryinv', p_entries, p_heads)
        using p_idab
    loop
        if n = 0 or r.fidinv <> cur_inv or r.consign <> cur_consign then
            cur_inv := r.fidinv;
            cur_consign := r.consign;
            pool_start := n + 1;
            wa_qty := 0; wa_val := 0; wa_avg := null;
            f_q := '{}'; f_u := '{}'; f_s := '{}'; f_head := 1; f_n := 0; f_short := 0; f_last := null;
            l_q := '{}'; l_u := '{}'; l_s := '{}'; l_top := 0; l_short := 0; l_last := null;
        end if;

        sgn := sign(r.fqty)::integer;
        dir := sign(r.finout)::integer * sgn;
        q := abs(r.fqty);

        -- the original row of a return: an earlier row of this pool moving the other way
        k := null;
        if dir <> 0 and r.freturnentryid > 0 then
            k := array_position(ids, r.freturnentryid, pool_start);
            if k is not null and dirs[k] <> -dir then
                k := null;
            end if;
        end if;

        if dir = 0 then
            cw := 0; cf := 0; cl := 0;

        elsif dir > 0 then
            -- inbound
            if k is not null then
                -- sales return: back at the cost its sale went out with
                cw := q * u_wa[k]; cf := q * u_fi[k]; cl := q * u_li[k];
            else
                own := abs(r.fcuramount);
                if own = 0 then
                    own := abs(round(r.fprice * coalesce(nullif(r.frate, 0), 1) * q, 2));
                end if;
                cw := own; cf := own; cl := own;
            end if;

            uw := cw / q;
            if wa_qty > 0 then
                wa_val := wa_val + round(cw, 2);
                wa_qty := wa_qty + q;
                wa_avg := wa_val / wa_qty;
            else
                -- no stock on hand (or short): what is left comes from this receipt
                wa_qty := wa_qty + q;
                wa_avg := uw;
                wa_val := case when wa_qty > 0 then round(wa_qty * uw, 2) else 0 end;
            end if;

            fill := least(q, f_short);
            f_short := f_short - fill;
            if q > fill then
                f_n := f_n + 1;
                f_q[f_n] := q - fill; f_u[f_n] := cf / q; f_s[f_n] := r.id;
            end if;
            f_last := cf / q;

            fill := least(q, l_short);
            l_short := l_short - fill;
            if q > fill then
                l_top := l_top + 1;
                l_q[l_top] := q - fill; l_u[l_top] := cl / q; l_s[l_top] := r.id;
            end if;
            l_last := cl / q;

        else
            -- outbound: moving weighted average
            if k is not null and wa_qty > q and wa_val - round(q * u_wa[k], 2) >= 0 then
                -- purchase return at the purchase's own cost; the average of what remains changes
                cw := q * u_wa[k];
                wa_val := wa_val - round(cw, 2);
                wa_qty := wa_qty - q;
                wa_avg := wa_val / wa_qty;
            elsif wa_avg is null then
                cw := 0;
                wa_qty := wa_qty - q;
            elsif wa_qty >= q then
                cw := case when wa_qty = q then wa_val else q * wa_avg end;
                wa_val := wa_val - round(cw, 2);
                wa_qty := wa_qty - q;
            elsif wa_qty > 0 then
                cw := wa_val + (q - wa_qty) * wa_avg;
                wa_val := 0;
                wa_qty := wa_qty - q;
            else
                cw := q * wa_avg;
                wa_qty := wa_qty - q;
            end if;

            -- FIFO: a purchase return first from its purchase's lot, then the oldest lots
            need := q; cf := 0;
            i := case when k is null then null else array_position(f_s, ids[k], f_head) end;
            if i is not null and f_q[i] > 0 then
                take := least(need, f_q[i]);
                cf := cf + take * f_u[i]; need := need - take; f_q[i] := f_q[i] - take;
            end if;
            while need > 0 and f_head <= f_n loop
                if f_q[f_head] > 0 then
                    take := least(need, f_q[f_head]);
                    cf := cf + take * f_u[f_head]; need := need - take; f_q[f_head] := f_q[f_head] - take;
                end if;
                if f_q[f_head] = 0 then
                    f_head := f_head + 1;
                end if;
            end loop;
            cf := cf + need * coalesce(f_last, 0);
            f_short := f_short + need;

            -- LIFO: a purchase return first from its purchase's lot, then the newest lots
            need := q; cl := 0;
            i := case when k is null then null else array_position(l_s, ids[k]) end;
            if i is not null and i <= l_top and l_q[i] > 0 then
                take := least(need, l_q[i]);
                cl := cl + take * l_u[i]; need := need - take; l_q[i] := l_q[i] - take;
            end if;
            while need > 0 and l_top > 0 loop
                if l_q[l_top] > 0 then
                    take := least(need, l_q[l_top]);
                    cl := cl + take * l_u[l_top]; need := need - take; l_q[l_top] := l_q[l_top] - take;
                end if;
                if l_q[l_top] = 0 then
                    l_top := l_top - 1;
                end if;
            end loop;
            cl := cl + need * coalesce(l_last, 0);
            l_short := l_short + need;
        end if;

        n := n + 1;
        ids := ids || r.id;
        dirs := dirs || dir;
        if dir = 0 then
            u_wa := u_wa || 0::numeric; u_fi := u_fi || 0::numeric; u_li := u_li || 0::numeric;
        else
            u_wa := u_wa || (cw / q); u_fi := u_fi || (cf / q); u_li := u_li || (cl / q);
        end if;
        -- stored with the sign of FQty, so that FCost * FInout is the change of the stock value
        c_wa := c_wa || (round(cw, 2) * sgn);
        c_fi := c_fi || (round(cf, 2) * sgn);
        c_li := c_li || (round(cl, 2) * sgn);
    end loop;

    if n = 0 then
        return;
    end if;

    execute format(
        'update %I e
            set funitcost = x.uw, fcost = x.cw,
                funitcostfifo = x.uf, fcostfifo = x.cf,
                funitcostlifo = x.ul, fcostlifo = x.cl
           from (select id, round(uw, 6) as uw, cw, round(uf, 6) as uf, cf, round(ul, 6) as ul, cl
                   from unnest($2, $3, $4, $5, $6, $7, $8) as u(id, uw, cw, uf, cf, ul, cl)) x
          where e.fidab = $1 and e.fidbillentryinv = x.id
            and (e.funitcost, e.fcost, e.funitcostfifo, e.fcostfifo, e.funitcostlifo, e.fcostlifo)
                is distinct from (x.uw, x.cw, x.uf, x.cf, x.ul, x.cl)', p_entries)
        using p_idab, ids, u_wa, c_wa, u_fi, c_fi, u_li, c_li;
end;
$$;

-- The procedure itself: calccost('<FIDAB>').
create or replace function calccost(pidab text)
returns void
language plpgsql
set search_path = public, pg_temp
as $$
declare
    v_idab bigint;
begin
    if pidab is null or btrim(pidab) = '' then
        return;
    end if;
    if btrim(pidab) !~ '^-?[0-9]+$' then
        raise exception 'CalcCost: @pIDAB must be a company id (FIDAB), not ''%''', pidab;
    end if;
    v_idab := btrim(pidab)::bigint;
    -- one run per company at a time (reports opened together)
    perform pg_advisory_xact_lock(hashtext('calccost'), (v_idab % 2147483647)::integer);
    perform calccost_ledger(v_idab, 'tbillentryinv', 'tbill');
    perform calccost_ledger(v_idab, 'tconsignentryinv', 'tconsign');
end;
$$;
