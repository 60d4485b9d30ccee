-- Rows the 004 tests search: three quotes of three patients, their acts, two agreements.
TRUNCATE patient, devisstatus, typedevis, efstatus, tierspayant, devisinfo, devisdetails, financeinfo, financedetails;
INSERT INTO devisstatus VALUES (0, ''), (1, 'En attente'), (2, 'Accepté'), (3, 'Refusé'), (4, 'Terminé');
INSERT INTO typedevis VALUES (0, ''), (1, 'Prothèse'), (2, 'Implantologie'), (3, 'Orthodontie');
INSERT INTO efstatus VALUES (0, ''), (1, 'En cours'), (2, 'En retard'), (3, 'Soldée');
INSERT INTO tierspayant VALUES (0, 'Aucun');
INSERT INTO patient VALUES (1, 'DURAND Paul'), (2, 'MARTIN Anne'), (3, 'PETIT Louis');
INSERT INTO devisinfo VALUES
  (1, 1, 1, 101, 1, 1, 20260110, 20260115, 20260115, 0, 'Bridge céramique', 1500, 100, 70, 200, 1230, 0, to_tsvector('gid_dict', 'bridge sur trois dents')),
  (2, 2, 1, 102, 2, 2, 20260210, 20260212, 20260212, 20260601, 'Implant molaire', 2400, 0, 0, 0, 2400, 2400, to_tsvector('gid_dict', 'implant et couronne')),
  (3, 3, 2, 103, 2, 1, 20260305, 20260305, 20260305, 0, 'Couronne', 600, 120, 84, 100, 416, 0, to_tsvector('gid_dict', 'couronne céramique'));
INSERT INTO devisdetails (id_devisinf, dent, code_ss, libelle, prix, base_amo, remb_amo, remb_amc, part_assure, nremb_amo) VALUES
  (1, '11', 'HBLD036', 'Bridge céramique', 1000, 60, 42, 150, 808, 0),
  (1, '12', 'HBLD038', 'Pilier de bridge', 500, 40, 28, 50, 422, 0),
  (2, '36', 'LBLD010', 'Implant', 2400, 0, 0, 0, 2400, 2400),
  (3, '21', 'HBLD036', 'Couronne céramique', 600, 120, 84, 100, 416, 0);
INSERT INTO financeinfo VALUES
  (1, 2, 1, 0, 20260215, 2400, 800, 1600, 1600),
  (2, 3, 2, 0, 20260310, 600, 0, 600, 600);
-- Agreement 1: 800 received, 800 planned this month and 800 next month; agreement 2: 600
-- planned before this month and not received.
INSERT INTO financedetails (id_efinf, prix, date_planned, date_received) VALUES
  (1, 800, 20260301, 20260301),
  (1, 800, to_char(current_date, 'YYYYMM28')::int, 0),
  (1, 800, to_char(current_date + interval '1 month', 'YYYYMM05')::int, 0),
  (2, 600, 20260401, 0);
