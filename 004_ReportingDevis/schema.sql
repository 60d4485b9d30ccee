-- The practitioner's database that ReportingDevis and ReportingPTTT read (gid<numUser>).
-- Dates are yyyymmdd integers; status and type numbers are the values of devis_info.json.
CREATE TEXT SEARCH CONFIGURATION gid_dict (COPY = pg_catalog.french);

CREATE TABLE patient (numpat int PRIMARY KEY, fullname text);
CREATE TABLE devisstatus (devisstatus_nb int PRIMARY KEY, devisstatus_name text);
CREATE TABLE typedevis (typedevis_nb int PRIMARY KEY, typedevis_name text);
CREATE TABLE efstatus (efstatus_nb int PRIMARY KEY, efstatus_name text);
CREATE TABLE tierspayant (tp_nb int PRIMARY KEY, tp_name text);

CREATE TABLE devisinfo (
  id_devisinf int PRIMARY KEY, numpat int, numps int, numdevis int, status int, typedevis int,
  datedevis int, date_devismodif int, date_devisstatus int, daterappel int,
  titre text, totaldevis numeric(12,2), baseamo numeric(12,2), rembamo numeric(12,2),
  rembamc numeric(12,2), partpat numeric(12,2), nonrembamo numeric(12,2), observ_text tsvector);
CREATE TABLE devisdetails (
  id_devisdet serial PRIMARY KEY, id_devisinf int, dent char(4), code_ss text, libelle text,
  prix numeric(12,2), base_amo numeric(12,2), remb_amo numeric(12,2), remb_amc numeric(12,2),
  part_assure numeric(12,2), nremb_amo numeric(12,2));
CREATE TABLE financeinfo (
  id_efinf int PRIMARY KEY, id_devisinf int, status int, tierspayant int, date_ef int,
  total_devis numeric(12,2), paid_amount numeric(12,2), planned_amount numeric(12,2),
  solde_ef numeric(12,2));
CREATE TABLE financedetails (
  id_efdet serial PRIMARY KEY, id_efinf int, prix numeric(12,2), date_planned int, date_received int);

-- Treatment plans (ReportingPTTT): times in minutes; plantprofit holds a plan's costs and profit.
CREATE TABLE planstatus (planstatus_nb int PRIMARY KEY, planstatus_name text);
CREATE TABLE plantinfo (
  id_plantinf int PRIMARY KEY, numpttt int, numpat int, numps int, titre text, status int,
  typepttt int, datepttt int, date_pttmodif int, date_pttstatus int, totalptt numeric(12,2),
  temps int, baseamo numeric(12,2), rembamo numeric(12,2), rembamc numeric(12,2),
  partpat numeric(12,2), nonrembamo numeric(12,2), observ_text tsvector);
CREATE TABLE plantprofit (
  id_plantinf int, cost_ptt numeric(12,2), expense_ptt numeric(12,2), expense_prothese numeric(12,2),
  expense_annexe1 numeric(12,2), expense_annexe2 numeric(12,2), ptt_profit numeric(12,2));
CREATE TABLE plantdetails (
  id_plantinf int, dent char(4), code_ss text, libelle text, prix numeric(12,2), base_amo numeric(12,2),
  remb_amo numeric(12,2), remb_amc numeric(12,2), part_assure numeric(12,2), nremb_amo numeric(12,2));
